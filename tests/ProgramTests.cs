/*
 * Feeds scripted requests to the example console and checks only the last line it prints. The
 * cases cover linking, relinking, authenticating, lookups and the business rule messages.
 */
namespace VallaLio.Example.Tests
{
    using System;
    using System.IO;
    using Xunit;

    /// <summary>
    /// Pruebas del plugin a través de la consola de ejemplo.
    /// </summary>
    public class ProgramTests
    {
        private const string K1 = "6ab9f1eb8f7d3388f4f9d586f66e99fd54080df2c446f0e58668b09c08a16dd0";

        [Theory]
        [InlineData("link ana AppleKey=k1\nlink ana AppleKey=k1", K1)]
        [InlineData("link ana AppleKey=k1\nauth AppleKey=k1", "ana")]
        [InlineData("link eve AppleKey=k2\nlink ana AppleKey=k1\nlink eve CryptoAppleKey=" + K1 + "\nget CryptoAppleKey=" + K1, "ana")]
        [InlineData("link ana AppleKey=k1\nlink eve AppleKey=k1", "Ya existe una cuenta vinculada a este usuario de apple.")]
        [InlineData("link eve AppleKey=", "la Key de apple no puede estar vacía")]
        [InlineData("link ana AppleKey=k1\nlink ana AppleKey=k3\nauth AppleKey=k1", "No se encuentra el usuario.")]
        [InlineData("link ana AppleKey=k1\nlink ana CryptoAppleKey=ABC\nauth CryptoAppleKey=abc", "ana")]
        [InlineData("link bob AppleKey=k2\nlink bob\nauth AppleKey=k2", "No se encuentra el usuario.")]
        [InlineData("auth Other=k1", "La key no es válida.")]
        [InlineData("get AppleKey=k9", "No se encuentra el usuario.")]
        public void AnswersTheLastRequest(string requests, string expected)
        {
            var output = new StringWriter();
            // Main reads until ReadLine returns null, so the end of this string ends its loop, and
            // each newline-separated part is one request.
            Console.SetIn(new StringReader(requests));
            Console.SetOut(output);
            Program.Main();
            // TrimEnd drops the trailing newline, so the last element is the final printed line
            // rather than an empty string.
            Assert.Equal(expected, output.ToString().TrimEnd().Split(Environment.NewLine)[^1]);
        }
    }
}

// Stand-in for the Seed framework.
namespace VallaLio.Seed.Cryptography
{
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Hash de textos.
    /// </summary>
    public static class Crypto
    {
        public static string GetHash(string value) => value == null ? null : System.Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(value)));
    }
}

namespace VallaLio.Seed.Validator
{
    /// <summary>
    /// Error de validación con su código.
    /// </summary>
    public class InvalidItem(string message, string code)
    {
        public string Message { get; } = message;

        public string Code { get; } = code;
    }
}

namespace VallaLio.Seed.NLayer.ExceptionHandling
{
    using VallaLio.Seed.Validator;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Excepción de reglas de negocio.
    /// </summary>
    public class BusinessRulesException : Exception
    {
        public BusinessRulesException(IEnumerable<InvalidItem> items)
            : base(string.Join(Environment.NewLine, items.Select(r => r.Message)))
        {
        }

        public BusinessRulesException(string message, string code)
            : this(new[] { new InvalidItem(message, code) })
        {
        }
    }
}

namespace VallaLio.Seed.NLayer.Query
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Vista consultable de una entidad.
    /// </summary>
    public class View<TEntity, TKey>(IEnumerable<TEntity> entities)
    {
        public IEnumerable<TEntity> Query(Func<TEntity, bool> predicate) => entities.Where(predicate);
    }
}

namespace VallaLio.Seed.NLayer.Data
{
    using VallaLio.Seed.NLayer.Query;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Contexto de datos.
    /// </summary>
    public interface IDataContext
    {
        View<TEntity, TKey> GetView<TEntity, TKey>();
    }

    /// <summary>
    /// Contexto de datos en memoria.
    /// </summary>
    public class DataContext(params object[] sets) : IDataContext
    {
        public View<TEntity, TKey> GetView<TEntity, TKey>() => new View<TEntity, TKey>(sets.OfType<IEnumerable<TEntity>>().First());
    }
}

namespace VallaLio.Business.Membership.Code
{
    /// <summary>
    /// Códigos de autenticación.
    /// </summary>
    public static class CodeConst
    {
        /// <summary>
        /// Métodos de autenticación.
        /// </summary>
        public static class AuthMethod
        {
            /// <summary>
            /// Apple id.
            /// </summary>
            public static class Apple
            {
                public const string Code = "Apple";
            }
        }

        /// <summary>
        /// Atributos de autenticación.
        /// </summary>
        public static class AuthAttribute
        {
            /// <summary>
            /// Key de apple en claro.
            /// </summary>
            public static class AppleKey
            {
                public const string Code = "AppleKey";
            }

            /// <summary>
            /// Hash de la key de apple.
            /// </summary>
            public static class CryptoAppleKey
            {
                public const string Code = "CryptoAppleKey";
            }
        }
    }
}

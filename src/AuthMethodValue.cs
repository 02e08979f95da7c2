namespace VallaLio.Business.Membership.Domain.AuthMethodContext
{
    using System;

    /// <summary>
    /// Valor de un atributo de autenticación de un usuario.
    /// </summary>
    public class AuthMethodValue
    {
        public Guid UserId { get; set; }

        public string AuthMethodCode { get; set; }

        public string AttributeCode { get; set; }

        public string Value { get; set; }
    }
}

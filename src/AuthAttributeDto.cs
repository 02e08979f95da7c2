namespace VallaLio.Business.Membership.Service.BaseDto
{
    /// <summary>
    /// Atributo de autenticación enviado por el cliente.
    /// </summary>
    public class AuthAttributeDto
    {
        public string AttributeCode { get; set; }

        public string Value { get; set; }
    }
}

namespace VallaLio.Business.Membership.Domain.AuthMethodContext
{
    using VallaLio.Business.Membership.Domain.UserContext;
    using VallaLio.Business.Membership.Service.BaseDto;
    using VallaLio.Seed.NLayer.Data;
    using System.Collections.Generic;

    /// <summary>
    /// Plugin de un método de autenticación.
    /// </summary>
    public interface IAuthMethodPluginService
    {
        /// <summary>
        /// Vincula, cambia o desvincula el método del usuario.
        /// </summary>
        void ApplyAuthMethod(ICollection<AuthAttributeDto> authAttributeData, User user, IDataContext context);

        /// <summary>
        /// Autentica al usuario por sus atributos.
        /// </summary>
        User AuthUser(ICollection<AuthAttributeDto> authAttributeData, IDataContext context);

        /// <summary>
        /// Busca al usuario por sus atributos.
        /// </summary>
        User GetUser(ICollection<AuthAttributeDto> authAttributeData, IDataContext context);
    }
}

/*
 * Holds a user's id and the authentication values linked to it; the collection can be changed but
 * never replaced.
 */
namespace VallaLio.Business.Membership.Domain.UserContext
{
    using VallaLio.Business.Membership.Domain.AuthMethodContext;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Usuario de la membresía.
    /// </summary>
    public class User
    {
        public Guid Id { get; set; }

        public ICollection<AuthMethodValue> AuthValues { get; } = new List<AuthMethodValue>();
    }
}

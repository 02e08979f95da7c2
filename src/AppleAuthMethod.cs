/*
 * Links an Apple identity to a user account and finds users by it, storing only a hashed key as an
 * auth value under the CryptoAppleKey attribute code. Callers pass attribute DTOs that carry
 * either a raw AppleKey, which is hashed with Crypto.GetHash, or an already hashed CryptoAppleKey.
 * ApplyAuthMethod validates the input and then adds or updates the user's stored value in memory.
 * AuthUser and GetUser resolve a user through the same private lookup and throw
 * BusinessRulesException when no user matches.
 */
namespace VallaLio.Business.Membership.Domain.AuthMethodContext
{
    using VallaLio.Business.Membership.Code;
    using VallaLio.Business.Membership.Domain.UserContext;
    using VallaLio.Business.Membership.Service.BaseDto;
    using VallaLio.Seed.Cryptography;
    using VallaLio.Seed.NLayer.ExceptionHandling;
    using VallaLio.Seed.NLayer.Query;
    using VallaLio.Seed.Validator;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Plugin de AuthMethod para apple para autenticación por apple id.
    /// </summary>
    public class AppleAuthMethod : IAuthMethodPluginService
    {
        /// <inheritdoc/>
        public void ApplyAuthMethod(ICollection<AuthAttributeDto> authAttributeData, User user, Seed.NLayer.Data.IDataContext context)
        {
            var appleKeyData = authAttributeData.FirstOrDefault(r => r.AttributeCode.Equals(CodeConst.AuthAttribute.AppleKey.Code));
            var cryptoAppleKeyData = authAttributeData.FirstOrDefault(r => r.AttributeCode.Equals(CodeConst.AuthAttribute.CryptoAppleKey.Code));
            var errores = new List<InvalidItem>();

            // Verify CryptoAppleKey not in another user
            var existCryptoAppleKey = new[] { Crypto.GetHash(appleKeyData?.Value), cryptoAppleKeyData?.Value }.Any(r => UserByCryptoAppleKey(r, context) is User owner && owner.Id != user.Id);
            if (existCryptoAppleKey)
            {
                errores.Add(new InvalidItem("Ya existe una cuenta vinculada a este usuario de apple.", "CryptoAppleKeyCantBeEmpty"));
            }

            var authValue = user.AuthValues.FirstOrDefault(r => r.AttributeCode.Equals(CodeConst.AuthAttribute.CryptoAppleKey.Code));
            // A new link needs a raw key, but a user who already has a stored value may omit it.
            if (string.IsNullOrWhiteSpace(appleKeyData?.Value) && authValue == null)
            {
                errores.Add(new InvalidItem("la Key de apple no puede estar vacía", "CryptoAppleKeyCantBeEmpty"));
            }

            // All errors are thrown together before user.AuthValues is touched, so a failed call
            // leaves the user unchanged.
            if (errores.Any())
            {
                throw new BusinessRulesException(errores);
            }

            // The check above ensures that, when no value exists yet, appleKeyData holds a
            // non-blank raw key to hash.
            if (authValue == null)
            {
                user.AuthValues.Add(new AuthMethodValue()
                {
                    Value = Crypto.GetHash(appleKeyData?.Value),
                    AttributeCode = CodeConst.AuthAttribute.CryptoAppleKey.Code,
                    AuthMethodCode = CodeConst.AuthMethod.Apple.Code,
                });
            }
            else
            {
                // With an existing value, a supplied hashed key takes precedence over a raw key.
                // When neither is given, the stored value becomes a fixed marker string, so
                // lookups by the former hashed key no longer return this user.
                if (string.IsNullOrEmpty(cryptoAppleKeyData?.Value))
                {
                    if (!string.IsNullOrEmpty(appleKeyData?.Value))
                    {
                        authValue.Value = Crypto.GetHash(appleKeyData?.Value);
                    }
                    else
                    {
                        authValue.Value = "Desvinculated account.";
                    }
                }
                else
                {
                    // The stored value is reassigned only when the supplied hashed key differs
                    // from it.
                    if (cryptoAppleKeyData.Value != authValue.Value)
                    {
                        authValue.Value = cryptoAppleKeyData.Value;
                    }
                }
            }
        }

        /// <inheritdoc/>
        public User AuthUser(ICollection<AuthAttributeDto> authAttributeData, Seed.NLayer.Data.IDataContext context)
        {
            var crypto = authAttributeData.FirstOrDefault(r => r.AttributeCode.Equals(CodeConst.AuthAttribute.CryptoAppleKey.Code))?.Value;
            // The raw key is read only when no hashed key is present at all. An empty hashed key
            // is not null, so it is used as given.
            if (crypto == null)
            {
                var key = authAttributeData.FirstOrDefault(r => r.AttributeCode.Equals(CodeConst.AuthAttribute.AppleKey.Code))?.Value;

                if (key == null)
                {
                    throw new BusinessRulesException("La key no es válida.", "InvalidPassword");
                }

                crypto = Crypto.GetHash(key);
            }

            var user = UserByCryptoAppleKey(crypto, context);
            
            if (user == null)
            {
                throw new BusinessRulesException("No se encuentra el usuario.", "InvalidUserName");
            }

            return user;
        }

        /// <inheritdoc/>
        public User GetUser(ICollection<AuthAttributeDto> authAttributeData, Seed.NLayer.Data.IDataContext context)
        {
            var crypto = authAttributeData.FirstOrDefault(r => r.AttributeCode.Equals(CodeConst.AuthAttribute.CryptoAppleKey.Code))?.Value;
            if (crypto == null)
            {
                var key = authAttributeData.FirstOrDefault(r => r.AttributeCode.Equals(CodeConst.AuthAttribute.AppleKey.Code))?.Value;

                if (key == null)
                {
                    throw new BusinessRulesException("La key no es válida.", "InvalidPassword");
                }

                crypto = Crypto.GetHash(key);
            }

            var user = UserByCryptoAppleKey(crypto, context);

            if (user == null)
            {
                throw new BusinessRulesException("No se encuentra el usuario.", "InvalidUserName");
            }

            return user;
        }

        private static User UserByCryptoAppleKey(string cryptoKey, Seed.NLayer.Data.IDataContext context)
        {
            // Values are compared ignoring case and the first match is taken. The second query
            // returns null if that auth value's UserId has no user.
            var authValue = context.GetView<AuthMethodValue, int>().Query(av => av.AttributeCode.Equals(CodeConst.AuthAttribute.CryptoAppleKey.Code) && av.Value.Equals(cryptoKey, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            if (authValue == null)
            {
                return null;
            }

            return context.GetView<User, Guid>().Query(r => r.Id == authValue.UserId).FirstOrDefault();
        }
    }
}

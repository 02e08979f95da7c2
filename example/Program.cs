/*
 * Reads requests line by line from standard input and runs them through an Apple authentication
 * plugin over in-memory data until input ends. Each line is a command word followed by key=value
 * attributes. "link" attaches the attributes to a named user, while "auth" and "get" look a user
 * up and print that user's name. The users dictionary and the values list are passed into the data
 * context, so each request sees what earlier lines stored. Business rule errors are printed, and
 * the loop goes on.
 */
namespace VallaLio.Example
{
    using VallaLio.Business.Membership.Domain.AuthMethodContext;
    using VallaLio.Business.Membership.Domain.UserContext;
    using VallaLio.Business.Membership.Service.BaseDto;
    using VallaLio.Seed.NLayer.Data;
    using VallaLio.Seed.NLayer.ExceptionHandling;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Consola que hace la parte del servicio de membresía.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            var users = new Dictionary<string, User>();
            var values = new List<AuthMethodValue>();
            // DataContext hands out the first set matching the requested entity type, so User
            // queries read the dictionary's values and AuthMethodValue queries read the list.
            var context = new DataContext(users.Values, values);
            IAuthMethodPluginService plugin = new AppleAuthMethod();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // Words without '=' are ignored, and the split keeps any later '=' in the value,
                // so "AppleKey=a=b" gives code AppleKey with value "a=b".
                var attributes = words.Where(r => r.Contains('=')).Select(r => r.Split('=', 2)).Select(r => new AuthAttributeDto() { AttributeCode = r[0], Value = r[1] }).ToList();
                try
                {
                    if (words[0] == "link")
                    {
                        // An unknown name gets a new user with a fresh Guid, but the user is
                        // stored only after ApplyAuthMethod returns without throwing.
                        var user = users.GetValueOrDefault(words[1]) ?? new User() { Id = Guid.NewGuid() };
                        plugin.ApplyAuthMethod(attributes, user, context);
                        users[words[1]] = user;
                        // Only values not already held by reference are given the owner's id and
                        // added, so a repeated link adds nothing twice.
                        foreach (var value in user.AuthValues.Where(r => !values.Contains(r)))
                        {
                            value.UserId = user.Id;
                            values.Add(value);
                        }

                        Console.WriteLine(user.AuthValues.First().Value);
                    }
                    else if (words[0] == "auth" || words[0] == "get")
                    {
                        var user = words[0] == "auth" ? plugin.AuthUser(attributes, context) : plugin.GetUser(attributes, context);
                        // The returned user is matched back to its name by reference.
                        Console.WriteLine(users.First(r => r.Value == user).Key);
                    }
                }
                catch (BusinessRulesException ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }
    }
}

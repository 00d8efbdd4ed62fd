/*
 * Turns an address of the form nick!user@host into a Person: CreateEntry first checks the form
 * with IsValid, then cuts the host after the '@' and splits the rest on '!'.
 */
using System;

namespace ixvetix
{
    public class ParseUserAddress
    {
        /// <summary>
        /// Valid only with exactly one '!' and exactly one '@' after it. A null address throws.
        /// </summary>
        public static bool IsValid(string address)
        {
            if (address.IndexOf("!") < 0)
            {
                return false;
            }
            if (address.IndexOf("@") < 0)
            {
                return false;
            }

            // Split gives one piece more than there are separators, so a length of 2 means exactly
            // one '!'.
            string[] split = address.Split(new char[] { '!' });
            if (split.Length != 2)
            {
                return false;
            }

            split = address.Split(new char[] { '@' });
            if (split.Length != 2)
            {
                return false;
            }

            // Catches "a@b!c", which passes both counts but has the order reversed.
            if (address.IndexOf("!") > address.IndexOf("@"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Invalid input gives a Users with three empty strings. For "nick!user@host" the host is
        /// "host", and the rest, "nick!user", splits into nickname "nick" and user "user".
        /// </summary>
        public static IPerson CreateEntry(string address)
        {
            Person p = new Users("", "", "");

            if (!IsValid(address))
            {
                return new Users("", "", "");
            }

            p.Hostname = address.Substring(address.LastIndexOf("@") + 1, address.Length - address.LastIndexOf("@") - 1);
            address = address.Substring(0, address.LastIndexOf("@"));
            string[] split = address.Split(new char[] { '!' });
            p.User = split[1];
            p.Nickname = split[0];
            return p;
        }
    }
}

/*
 * Generates random passwords from four character groups (lowercase, uppercase, digits, special
 * characters) using a cryptographic random source. Generate() asks for exactly 20 characters. For
 * each position a group is drawn from the groups still available, then a character from that
 * group's unused characters. Used entries are swapped behind a shrinking boundary so they are
 * skipped until that pool runs out and is reset. Next supplies uniform random integers by
 * rejection sampling.
 */
namespace com.cyvotro.twelve.Windows.Security
{
    using System;
    using System.Diagnostics;
    using System.Security;
    using System.Security.Cryptography;

    public static class Password
    {
        /// <summary>
        /// Equal minimum and maximum give a fixed length, so Generate skips the random length draw.
        /// </summary>
        private const int MinPasswordLength = 20;
        private const int MaxPasswordLength = 20;
        private const string PasswordCharsLcase = "abcdefgijkmnopqrstwxyz";
        private const string PasswordCharsUcase = "ABCDEFGHJKLMNPQRSTWXYZ";
        private const string PasswordCharsNumeric = "23456789";
        private const string PasswordCharsSpecial = "*$-+?_&=!%{}/";

        public static string Generate()
        {
            return Generate(MinPasswordLength, MaxPasswordLength);
        }

        private static string Generate(int minLength, int maxLength)
        {
            if (Debugger.IsAttached)
            {
                throw new SecurityException("Debugger is attached.");
            }

            // Invalid bounds yield null rather than an exception.
            if(minLength <= 0 || maxLength <= 0 || minLength > maxLength)
            {
                return null;
            }

            var charGroups = new[]
            {
                PasswordCharsLcase.ToCharArray(),
                PasswordCharsUcase.ToCharArray(),
                PasswordCharsNumeric.ToCharArray(),
                PasswordCharsSpecial.ToCharArray()
            };

            // charsLeftInGroup[g] counts the unused characters of group g, which are kept at the
            // front of charGroups[g].
            var charsLeftInGroup = new int[charGroups.Length];

            for (int index = 0; index < charsLeftInGroup.Length; index++)
            {
                charsLeftInGroup[index] = charGroups[index].Length;
            }

            // Entries 0..lastLeftGroupsOrderIdx of leftGroupsOrder are the group indexes still
            // available in the current round.
            var leftGroupsOrder = new int[charGroups.Length];

            for (int i = 0; i < leftGroupsOrder.Length; i++)
            {
                leftGroupsOrder[i] = i;
            }

            var rng = new RNGCryptoServiceProvider();

            // The upper bound of Next is exclusive, hence maxLength + 1 so that maxLength itself
            // can be chosen.
            char[] password = minLength < maxLength ? new char[Next(rng, minLength, maxLength + 1)] : new char[minLength];

            var lastLeftGroupsOrderIdx = leftGroupsOrder.Length - 1;

            for (int i = 0; i < password.Length; i++)
            {
                var nextLeftGroupsOrderIdx = lastLeftGroupsOrderIdx == 0 ? 0 : Next(rng, 0, lastLeftGroupsOrderIdx);
                var nextGroupIdx = leftGroupsOrder[nextLeftGroupsOrderIdx];
                var lastCharIdx = charsLeftInGroup[nextGroupIdx] - 1;
                // Example: the lowercase group starts with 22 characters, so lastCharIdx is 21;
                // drawing index 5 swaps entries 5 and 21 and the count drops to 21, which puts
                // that character outside the next draw range 0..20.
                var nextCharIdx = lastCharIdx == 0 ? 0 : Next(rng, 0, lastCharIdx + 1);

                password[i] = charGroups[nextGroupIdx][nextCharIdx];

                // When only one character was left, the group is refilled to its full length; the
                // array is now reordered, but all its characters are back in range.
                if (lastCharIdx == 0)
                {
                    charsLeftInGroup[nextGroupIdx] = charGroups[nextGroupIdx].Length;
                }
                else
                {
                    if (lastCharIdx != nextCharIdx)
                    {
                        var temp = charGroups[nextGroupIdx][lastCharIdx];
                        charGroups[nextGroupIdx][lastCharIdx] =
                            charGroups[nextGroupIdx][nextCharIdx];
                        charGroups[nextGroupIdx][nextCharIdx] = temp;
                    }

                    charsLeftInGroup[nextGroupIdx]--;
                }

                // Once the last available group is used, every group becomes available again.
                if (lastLeftGroupsOrderIdx == 0)
                {
                    lastLeftGroupsOrderIdx = leftGroupsOrder.Length - 1;
                }
                else
                {
                    if (lastLeftGroupsOrderIdx != nextLeftGroupsOrderIdx)
                    {
                        var temp = leftGroupsOrder[lastLeftGroupsOrderIdx];
                        leftGroupsOrder[lastLeftGroupsOrderIdx] =
                            leftGroupsOrder[nextLeftGroupsOrderIdx];
                        leftGroupsOrder[nextLeftGroupsOrderIdx] = temp;
                    }

                    lastLeftGroupsOrderIdx--;
                }
            }

            return new string(password);
        }

        /// <summary>
        /// Returns a value in [minValue, maxValue); an empty or inverted range returns minValue.
        /// </summary>
        private static int Next(RandomNumberGenerator rng, int minValue, int maxValue)
        {
            if (maxValue <= minValue)
            {
                return minValue;
            }

            var range = (uint)(maxValue - minValue);
            // limit is the largest multiple of range that fits in uint, and values at or above it
            // are redrawn so that value % range is uniform. Example: for range 22, uint.MaxValue %
            // 22 is 3, so limit is 4294967292 and the four values from there up to uint.MaxValue
            // are rejected.
            var limit = uint.MaxValue - uint.MaxValue % range;
            var buffer = new byte[4];
            uint value;

            do
            {
                rng.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            }
            while (value >= limit);

            return (int)(minValue + value % range);
        }
    }
}

/*
 * Checks the security helpers: the makeup of generated passwords, protecting and unprotecting text
 * with an entropy, the Base64 MD5 hash and how CurrentUser builds its credential for each kind of
 * login. The CurrentUser test disposes the singleton at its start and end, so it neither depends
 * on nor leaves behind a logged-in user.
 */
using System;
using System.Linq;
using System.Net;
using com.cyvotro.twelve.Windows.Security;
using Xunit;

namespace com.cyvotro.twelve.Windows.Tests
{
    [Collection("CurrentUser")]
    public class SecurityTests
    {
        [Fact]
        public void GeneratedPasswordHasFiveCharactersOfEachGroup()
        {
            // A password has 20 characters: 5 lower-case, 5 upper-case, 5 digits and 5 from the
            // special set below.
            var password = Password.Generate();

            Assert.Equal(20, password.Length);
            Assert.Equal(5, password.Count(char.IsLower));
            Assert.Equal(5, password.Count(char.IsUpper));
            Assert.Equal(5, password.Count(char.IsDigit));
            Assert.Equal(5, password.Count(c => "*$-+?_&=!%{}/".IndexOf(c) >= 0));
            // Two calls give different passwords, so generation is not fixed.
            Assert.NotEqual(password, Password.Generate());
        }

        [Fact]
        public void ProtectedTextComesBackOnlyWithTheSameEntropy()
        {
            var key = Encryption.Protect("database key", "user password");

            Assert.NotEqual("database key", key);
            Assert.Equal("database key", Encryption.Unprotect(key, "user password"));
            // Unprotecting with a different entropy throws a plain Exception whose inner exception
            // is a CryptographicException.
            var error = Assert.Throws<Exception>(() => Encryption.Unprotect(key, "other password"));
            Assert.IsAssignableFrom<System.Security.Cryptography.CryptographicException>(error.InnerException);
            // Empty text comes back empty from the one-argument overload.
            Assert.Equal("", Encryption.Protect(""));
        }

        [Fact]
        public void HashIsTheBase64Md5OfTheText()
        {
            Assert.Equal("XUFAKrxLKna5cZ2REBfFkg==", Encryption.ComputeHash("hello"));
        }

        [Fact]
        public void CurrentUserHoldsTheCredentialOfItsLogin()
        {
            CurrentUser.Dispose(true);
            // After Dispose(true) the Instance getter throws NullReferenceException until
            // Initialize is called again.
            Assert.Throws<NullReferenceException>(() => CurrentUser.Instance);

            // With UniqueId identification the credential keeps the domain; with Email it has an
            // empty domain but the same password.
            CurrentUser.Initialize("anna", "secret", "BOARD", "UniqueId");
            Assert.Equal("BOARD", ((NetworkCredential)CurrentUser.Instance.Credential).Domain);

            CurrentUser.Initialize("anna", "secret", "BOARD", "Email");
            var credential = (NetworkCredential)CurrentUser.Instance.Credential;
            Assert.Equal("", credential.Domain);
            Assert.Equal("secret", credential.Password);

            // The two-argument overload makes a single sign-on user with an empty password and no
            // credential.
            CurrentUser.Initialize("anna", "BOARD");
            Assert.True(CurrentUser.Instance.IsSingleSignOn);
            Assert.Equal(string.Empty, CurrentUser.Instance.Password);
            Assert.Null(CurrentUser.Instance.Credential);

            CurrentUser.Dispose(true);
        }
    }
}

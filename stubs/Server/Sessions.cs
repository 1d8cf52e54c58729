// Stand-in for the DocumentBuilder server: the session tokens, long-term tokens, client certificates and logon challenges it keeps.
using System;
using System.Collections.Concurrent;
using galvaTo.Encryption;

namespace Server
{
    /// <summary>
    /// What the server remembers about its users while it runs. The certificate logon uses the
    /// add-in's own encryption classes, with the server's own key pair made at start.
    /// </summary>
    internal class Sessions
    {
        private const int ChallengeMinutes = 5;

        private readonly ConcurrentDictionary<string, string> _sessions = new ConcurrentDictionary<string, string>();
        private readonly ConcurrentDictionary<string, string> _longTermTokens = new ConcurrentDictionary<string, string>();
        private readonly CertificateManager _certificates = new CertificateManager();
        private readonly ChallengeCollection _challenges = new ChallengeCollection();

        public Certificate ServerCertificate { get; } = Certificate.New("DocumentBuilder");

        /// <summary>
        /// A new session token for the user.
        /// </summary>
        public string SignIn(string user)
        {
            var token = Guid.NewGuid().ToString("N");
            _sessions[token] = user;
            return token;
        }

        /// <summary>
        /// The user of a session token, or null when the token is unknown.
        /// </summary>
        public string GetUser(string token)
        {
            return Find(_sessions, token);
        }

        /// <summary>
        /// The user's long-term token ("credentials" cookie), made on its first sign-in.
        /// </summary>
        public string GetLongTermToken(string user)
        {
            foreach (var item in _longTermTokens)
            {
                if (string.Equals(item.Value, user, StringComparison.OrdinalIgnoreCase))
                {
                    return item.Key;
                }
            }

            var token = Guid.NewGuid().ToString("N");
            _longTermTokens[token] = user;
            return token;
        }

        /// <summary>
        /// The user a long-term token was given to, or null.
        /// </summary>
        public string GetLongTermTokenUser(string token)
        {
            return Find(_longTermTokens, token);
        }

        /// <summary>
        /// Registers a client certificate (public key only) for the signed-in user it was issued to.
        /// </summary>
        public bool Certify(string user, string id, string certificateXml)
        {
            var certificate = Certificate.Create(certificateXml);
            if (certificate.Id != id || !string.Equals(certificate.Name, user, StringComparison.OrdinalIgnoreCase) || !certificate.Key.HasPublicKey)
            {
                return false;
            }

            _certificates.Add(certificate);
            return true;
        }

        /// <summary>
        /// Round 1 of the certificate logon: a new challenge, encrypted with the client's public key
        /// and signed with the server's key, or null when no such certificate is registered.
        /// </summary>
        public string Challenge(string id, string user)
        {
            var certificate = FindCertificate(id, user);
            if (certificate == null)
            {
                return null;
            }

            string challenge = null;
            var message = certificate.Challenge(ref challenge, ServerCertificate);
            _challenges.Add(id, challenge);
            return message;
        }

        /// <summary>
        /// Round 2: checks the client's answer to the challenge (once, within five minutes) and
        /// gives a session token, or null.
        /// </summary>
        public string Respond(string id, string user, string response)
        {
            string challenge = null;
            var certificate = FindCertificate(id, user);
            if (!_challenges.IsValid(id, ref challenge, ChallengeMinutes) || certificate == null)
            {
                return null;
            }

            return ServerCertificate.Response(response, challenge, certificate) ? SignIn(certificate.Name) : null;
        }

        private static string Find(ConcurrentDictionary<string, string> users, string token)
        {
            string user;
            return token != null && users.TryGetValue(token, out user) ? user : null;
        }

        private Certificate FindCertificate(string id, string user)
        {
            var certificate = string.IsNullOrEmpty(user) ? null : _certificates[user];
            return certificate != null && certificate.Id == id ? certificate : null;
        }
    }
}

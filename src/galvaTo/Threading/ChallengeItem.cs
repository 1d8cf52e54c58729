using System;

namespace galvaTo.Threading
{
    /// <summary>
    /// A challenge issued to a client, with the local time it was issued.
    /// </summary>
    public class ChallengeItem
    {
        public string Challenge { get; set; }

        public DateTime IssueDate { get; set; }
    }
}

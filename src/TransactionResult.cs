/*
 * A serializable holder for a type string and an untyped data payload.
 */
using System;

namespace galvato.MicrosoftOfficeAddin
{
    [Serializable]
    public class TransactionResult
    {
        public string type { get; set; }
        public object data { get; set; }
    }
}

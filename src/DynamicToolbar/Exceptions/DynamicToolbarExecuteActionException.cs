/*
 * Defines an add-in exception whose message can come straight from text or be built by
 * OfficeAddinEventHelper from an event id and format arguments. The event-based constructors also
 * keep the id and arguments so handlers can read them after catching the exception.
 */
using System;
using galvato.MicrosoftOfficeAddin.Exceptions;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Exceptions
{
    internal class DynamicToolbarExecuteActionException : OfficeAddinException
    {
        public DynamicToolbarExecuteActionException()
        {
        }

        public DynamicToolbarExecuteActionException(string message)
            : base(message)
        {
        }

        public DynamicToolbarExecuteActionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Chains to the message-only constructor, so the text is resolved before the id and
        /// arguments are stored.
        /// </summary>
        public DynamicToolbarExecuteActionException(
            OfficeAddinEventId eventId,
            params object[] args)
            : this(OfficeAddinEventHelper.GetEventMessageText(eventId, args))
        {
            EventId = eventId;
            MessageArguments = args;
        }

        public DynamicToolbarExecuteActionException(
            OfficeAddinEventId eventId,
            object[] args,
            Exception innerException)
            : this(OfficeAddinEventHelper.GetEventMessageText(eventId, args), innerException)
        {
            EventId = eventId;
            MessageArguments = args;
        }

        /// <summary>
        /// The first three constructors leave this at its default and MessageArguments null.
        /// </summary>
        public OfficeAddinEventId EventId { get; }
        public object[] MessageArguments { get; }
    }
}

/*
 * Serializable settings objects: a root holding per-application availability flags and task pane
 * state, and a named subscription entry that reuses the same per-application flags.
 */
using System;

namespace galvato.MicrosoftOfficeAddin
{
    [Serializable]
    public class MeDetails
    {
        /// <summary>
        /// Both nested objects are created here, so a new instance never has a null Availability or
        /// TaskPane.
        /// </summary>
        public MeDetails()
        {
            Availability = new MeAvailabilityDetails();
            TaskPane = new MeTaskPaneDetails();
        }
        public MeAvailabilityDetails Availability { get; set; }
        public MeTaskPaneDetails TaskPane { get; set; }
    }

    [Serializable]
    public class MeAvailabilityDetails
    {
        public bool Word { get; set; }
        public bool PowerPoint { get; set; }
        public bool Excel { get; set; }
        public bool Outlook { get; set; }
    }

    [Serializable]
    public class MeTaskPaneDetails
    {
        public bool Available { get; set; }

        public bool Visible { get; set; }
    }

    [Serializable]
    public class SubscriptionSetupDetails
    {
        /// <summary>
        /// Availability is created here, but Name stays null until it is assigned.
        /// </summary>
        public SubscriptionSetupDetails()
        {
            Availability = new MeAvailabilityDetails();
        }

        public string Name { get; set; }
        public bool Available { get; set; }
        public MeAvailabilityDetails Availability { get; set; }
    }
}

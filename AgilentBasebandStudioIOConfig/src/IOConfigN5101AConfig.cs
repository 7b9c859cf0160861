/*
 * Base for one pairing of a card with a peer, holding the card it belongs to and the result of its
 * last validation. Validate runs the subclass's PerformValidation, records Passed or Failed with the
 * local time as text, then raises Validated, which the manager forwards to the card. A change to
 * the card's name is turned into this configuration's DescriptionChanged event.
 */
using System;

namespace Agilent.BasebandStudio.IOConfig
{
    public abstract class IOConfigN5101AConfig
    {
        #region Protected Members

        IOConfigN5101A _N5101A;
        #endregion

        #region Public Events

        public event EventHandler DescriptionChanged;
        public event IOConfigN5101AConfigValidatedEventHandler Validated;

        #endregion Public Events

        #region Public Properties & Methods

        public IOConfigN5101A N5101A { get { return _N5101A; } }
        public abstract string Description { get; }

        public abstract string ConfigClassDescription { get; }

        /// <summary>
        /// These return Untested and "Unavailable" until Validate runs for the first time.
        /// </summary>
        public IOConfigTestStatus LastValidationAttemptSuccessful { get { return _LastValidationAttemptSuccessful; } }
        public string LastValidationAttemptDateTime { get { return _LastValidationAttemptDateTime; } }

        #endregion Public Properties & Methods

        #region Public Methods

        public bool Validate()
        {
            // If PerformValidation throws, the stored status and time stay as they were and no
            // event is raised.
            bool passed = PerformValidation();

            _LastValidationAttemptSuccessful = (passed) ? (IOConfigTestStatus.Passed) : (IOConfigTestStatus.Failed);
            _LastValidationAttemptDateTime = DateTime.Now.ToString();

            this.OnValidated(new IOConfigN5101AConfigValidatedEventArgs(this, passed));

            return passed;
        }

        /// <summary>
        /// A null card throws ArgumentException before any subscription is made.
        /// </summary>
        public IOConfigN5101AConfig( IOConfigN5101A n5101A)
        {
            if (n5101A == null)
                throw new ArgumentException("IOConfigN5101A may not be null");
            _N5101A = n5101A;
            _N5101A.NameChanged += new EventHandler( HandleN5101ANameChanged );
        }

        public void HandleN5101ANameChanged(object sender, EventArgs e)
        {
            OnDescriptionChanged(new EventArgs());
        }

        #endregion

        #region Protected Implemented-by-Child Methods

        protected abstract bool PerformValidation();

        #endregion

        #region Protected Events

        protected void OnDescriptionChanged(EventArgs e)
        {
            if (DescriptionChanged != null)
            {
                DescriptionChanged(this, e);
            }
        }

        protected void OnValidated(IOConfigN5101AConfigValidatedEventArgs e)
        {
            if (Validated != null)
            {
                Validated(this, e);
            }
        }
        
        #endregion

        #region Members

        IOConfigTestStatus _LastValidationAttemptSuccessful = IOConfigTestStatus.Untested;
        string _LastValidationAttemptDateTime = "Unavailable";

        #endregion
    }
}

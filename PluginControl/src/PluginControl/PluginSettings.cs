using System;
using System.ComponentModel;
using System.Windows.Forms;
using PlayUtilities;

namespace PluginControl {
    /// <summary>
    /// Base for a plugin's settings panel. The delegate fields are private, so a derived panel
    /// raises SaveEvent and EventToMain only through the protected methods.
    /// </summary>
    public class PluginSettings : UserControl {
        IContainer components;
        // save event
        public delegate void SaveEventDelegate(object sender, object value);
        SaveEventDelegate saveEvent;
        public event SaveEventDelegate SaveEvent {
            add {
                // Combine with a null field returns the new handler alone, so the first
                // subscription needs no special case.
                saveEvent = (SaveEventDelegate) Delegate.Combine (saveEvent, value);
            }
            remove {
                // Removing the last handler sets the field back to null, which the raise methods
                // test before invoking.
                saveEvent = (SaveEventDelegate) Delegate.Remove (saveEvent, value);
            }   
        }
        
        // event to main - event sent directly to the plugin main control
        // used for playing sound etc.
        public delegate void EventToMainDelegate(object sender, string eventType, object value);
        EventToMainDelegate eventToMain;
        public event EventToMainDelegate EventToMain {
            add {
                eventToMain = (EventToMainDelegate) Delegate.Combine (eventToMain, value);
            }
            remove {
                eventToMain = (EventToMainDelegate) Delegate.Remove (eventToMain, value);
            }   
        }

        public PluginSettings() {
            InitializeComponent();
        }

        public virtual void init() {
            // initialize only this way!
        }
        
        /// <summary>
        /// The base always reports false until a derived panel overrides it.
        /// </summary>
        public virtual bool hasInit() {
            // return true if init has triggered
            return false;
        }

        public virtual void listenForEvent(string eventType, object value) {
            // see main control for an example to this
        }
        
        protected void raiseSaveEvent(string eventType, object value) {
            if (saveEvent != null) {
                saveEvent (this, value);
            }
        }
        
        
        /// <summary>
        /// With no subscribers the call does nothing. Otherwise handlers run in subscription order,
        /// and an exception from one stops the rest.
        /// </summary>
        protected void raiseEventToMain(string eventType, object value) {
            if (eventToMain != null) {
                eventToMain (this, eventType, value);
            }
        }

        public virtual string getTitle() {
            // title to be shown on menu
            return "";
        }
        
        public virtual void setLanguage(string name, string[] lines) {
            // set the translation
        }
        
        public virtual void loadSettings() {
            // loads all the relevant settings - via Brarorix settings class - in your namespace
        }
        
        public virtual void saveSettings() {
            // save the relevant settings - via Brarorix settings class - in your namespace - then raise
            // save event, which is caught by the main plugin loop
        }

        public virtual void resetSettings() {
            // resets the settings to what is wanted - via Brarorix settings class - in your namespace
            // then saves the settings, and reload them
        }

        /// <summary>
        /// Managed components are released only when disposing is true. The finalizer path runs
        /// only the base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        /// <summary>
        /// Creates the container that Dispose releases. Font scaling resizes the panel with the
        /// font in use.
        /// </summary>
        void InitializeComponent() {
            components = new Container();
		    AutoScaleMode = AutoScaleMode.Font;
        }
        #endregion
    }
}

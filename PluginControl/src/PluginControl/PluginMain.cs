using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PlayUtilities;

namespace PluginControl {
    /// <summary>
    /// Base for a plugin's main panel. The backing delegate fields are private, so a derived plugin
    /// can raise these events only through the protected raise methods below.
    /// </summary>
    public class PluginMain : UserControl {
        // variables
        IContainer components;


        public PluginMain() {
            // Creates the components container before any use, so Dispose has something to
            // release.
            InitializeComponent();
        }

        /// <summary>
        /// Components are released only on an explicit dispose. On the finalizer path disposing is
        /// false and only the base cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent() {
            components = new Container();
		    AutoScaleMode = AutoScaleMode.Font;
        }
        #endregion
        
        #region Events
        // various events - globally add event and remove event - so Brarorix can implement - use delegates too
        
        // play event - triggered when a track is played
        public delegate void PlayEventDelegate(object sender, PlayItem pItem);
        PlayEventDelegate playEvent;
        public event PlayEventDelegate PlayEvent {
            add {
                // Combine with a null field returns the new handler alone, so the first
                // subscription needs no special case.
                playEvent = (PlayEventDelegate) Delegate.Combine (playEvent, value);
            }
            remove {
                // Removing a handler that was never added leaves the list unchanged. Removing the
                // last one sets the field back to null, which is why every raise method checks for
                // null.
                playEvent = (PlayEventDelegate) Delegate.Remove (playEvent, value);
            }   
        }
        
        // add list event - this is a list to add segments from skins - and helps make the skins more generic 
        public delegate void AddListEventDelegate(object sender, List<PlayItem> itemList);
        AddListEventDelegate addListEvent;
        public event AddListEventDelegate AddListEvent {
            add {
                addListEvent = (AddListEventDelegate) Delegate.Combine (addListEvent, value);
            }
            remove {
                addListEvent = (AddListEventDelegate) Delegate.Remove (addListEvent, value);
            }   
        }
        
        // add event - this is a single segment to add from skins - also helps generalise the skins code
        public delegate void AddEventDelegate(object sender, PlayItem item);
        AddEventDelegate addEvent;
        public event AddEventDelegate AddEvent {
            add {
                addEvent = (AddEventDelegate) Delegate.Combine (addEvent, value);
            }
            remove {
                addEvent = (AddEventDelegate) Delegate.Remove (addEvent, value);
            }   
        }
        
        // settings event - is triggered when the settings button is pressed, via the correct skin segment
        // this event gets the PluginSettings control that is associated
        public delegate void SettingsEventDelegate(object sender);
        SettingsEventDelegate settingsEvent;
        public event SettingsEventDelegate SettingsEvent {
            add {
                settingsEvent = (SettingsEventDelegate) Delegate.Combine (settingsEvent, value);
            }
            remove {
                settingsEvent = (SettingsEventDelegate) Delegate.Remove (settingsEvent, value);
            }   
        }
        
        // event to settings - event sent directly to the settings control
        // used for playing sound etc.
        public delegate void EventToSettingsDelegate(object sender, string eventType, object value);
        EventToSettingsDelegate eventToSettings;
        public event EventToSettingsDelegate EventToSettings {
            add {
                eventToSettings = (EventToSettingsDelegate) Delegate.Combine (eventToSettings, value);
            }
            remove {
                eventToSettings = (EventToSettingsDelegate) Delegate.Remove (eventToSettings, value);
            }   
        }
        
        // plugins update event - sent whenever plugin files are changed in plugin folder
        public delegate void PluginsUpdateEventDelegate(object sender);
        PluginsUpdateEventDelegate pluginsUpdateEvent;
        public event PluginsUpdateEventDelegate PluginsUpdateEvent {
            add {
                pluginsUpdateEvent = (PluginsUpdateEventDelegate) Delegate.Combine (pluginsUpdateEvent, value);
            }
            remove {
                pluginsUpdateEvent = (PluginsUpdateEventDelegate) Delegate.Remove (pluginsUpdateEvent, value);
            }   
        }
        #endregion

        // standard functions
        protected void raisePlayEvent(PlayItem pItem) {
            // A null field means no subscribers and the call does nothing. Otherwise handlers run
            // in subscription order, and an exception from one stops the rest and reaches the
            // caller.
            if (playEvent != null) {
                playEvent (this, pItem);
            }
        }
        
        protected void raiseAddEvent(PlayItem item) {
            if (addEvent != null) {
                addEvent (this, item);
            }
        }
        
        protected void raiseEventToSettings(string eventType, object value) {
            if (eventToSettings != null) {
                eventToSettings (this, eventType, value);
            }
        }
        
        protected void raiseSettingsEvent() {
            if (settingsEvent != null) {
                settingsEvent (this);
            }   
        }

        /* DO NOT CHANGE THESE FUNCTIONS!!! */

        public virtual PluginSettings getSettings() {
            // do not change
            return null;
        }

        /// <summary>
        /// The list reference is handed over as is, so handlers see and can change the same list
        /// instance the plugin holds.
        /// </summary>
        protected void raiseAddListEvent(List<PlayItem> itemList) {
            // do not change
            if (addListEvent != null) {
                addListEvent (this, itemList);
            }
        }
        
        protected void raisePluginsUpdateEvent() {
            // do not change
            if (pluginsUpdateEvent != null) {
                pluginsUpdateEvent (this);
            }
        }

        //EVENT TO PLUGIN LISTENING
        public virtual void listenForEvent(string eventType, object value) {
        }

        public virtual void settingsSaved(object value) {
            // if grabbing volume from global settings, assign it here.
        }

        public virtual void init() {
            // initialise only this way!
        }
        
        /// <summary>
        /// The base always reports false, so a plugin that overrides init needs to override this
        /// too if it is to report true once init has run.
        /// </summary>
        public virtual bool hasInit() {
            // return if initialised
            return false;
        }

        /// <summary>
        /// The base returns an empty string, never null.
        /// </summary>
        public virtual string getTitle() {
            // the title of the control, as it appears on the menu
            return "";
        }
        
        public virtual void setSkinDirectory(string dir) {
            //set skin dir - if you want a skin dir - in plugin dir
        }
        
        public virtual void setPlayItemInfo(PlayItem pi) {
            // play item info - so you can act on it with plugins - like showing the image etc.
        }
        
        public virtual void setLanguage(string name, string[] lines) {
            // set language for the plugin main section
        }
    }
}

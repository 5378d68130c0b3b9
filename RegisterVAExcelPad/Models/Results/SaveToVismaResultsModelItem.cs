/*
 * Holds one result row from a save run: a message, its message type, the registry it concerns, a
 * key, a value and an add/update action. Each settable property stores its field and then raises
 * PropertyChanged with its own property name, so a bound view can refresh that cell. The
 * attributes shape a grid: Message, ValidationTypeDisplay and RegistryDisplay carry display names,
 * while the raw properties are hidden with Browsable(false). ToString joins the three visible
 * texts into one line.
 */
using BELNOLIOCommonClasses.Helpers;
using System;
using System.ComponentModel;

namespace RegisterVAExcelPad.Models.Results
{
    public class SaveToVismaResultsModelItem : INotifyPropertyChanged
    {
        private string errormsg;
        private E.MessageType messageType;
        private RegisterVACommon.E.ExcelPadRegistrys regi;
        private object val;
        private string key;
        private RegisterVACommon.E.ExcelPadAddUpdateAction action;

        [DisplayName("Fel")]
        public string Message
        {
            get { return errormsg; }
            set
            {
                errormsg = value;
                FirePropertyChanged("Message");
            }
        }


        [Browsable(false)]
        public E.MessageType MessageType
        {
            get { return messageType; }
            set
            {
                messageType = value;
                FirePropertyChanged("MessageType");

            }
        }

        /// <summary>
        /// Computed on every read from MessageType through EnumHelper.GetDescription; no change
        /// event is ever raised under this property's name, only "MessageType".
        /// </summary>
        [DisplayName("Valideringstyp")]
        public string ValidationTypeDisplay
        {
            get { return EnumHelper.GetDescription(MessageType); }
        }


        [Browsable(false)]
        public RegisterVACommon.E.ExcelPadRegistrys Registry
        {
            get { return regi; }
            set
            {
                regi = value;
                FirePropertyChanged("Registry");
            }
        }

        /// <summary>
        /// Reads the regi field directly on each access; like ValidationTypeDisplay it has no
        /// setter and raises no event of its own.
        /// </summary>
        [DisplayName("Register")]
        public string RegistryDisplay
        {
            get { return EnumHelper.GetDescription(regi); }
        }

        [Browsable(false)]
        public object Value
        {
            get { return val; }
            set
            {
                val = value;
                FirePropertyChanged("Value");
            }
        }

        
        [Browsable(false)]
        public string Key
        {
            get { return key; }
            set
            {
                key = value;
                FirePropertyChanged("Key");
            }
        }


        [Browsable(false)]
        public RegisterVACommon.E.ExcelPadAddUpdateAction Action
        {
            get { return action; }
            set
            {
                action = value;
                FirePropertyChanged("Action");
            }
        }




        /// <summary>
        /// With only a message given, the row becomes an ERROR for registry NONE with null key and
        /// value, and Action keeps its enum default. No handler can be attached yet, so these
        /// setter calls raise no events.
        /// </summary>
        public SaveToVismaResultsModelItem(string sg, E.MessageType valtype = E.MessageType.ERROR, RegisterVACommon.E.ExcelPadRegistrys rf = RegisterVACommon.E.ExcelPadRegistrys.NONE, string key = null, object value = null)
        {
            this.Message = sg;
            this.MessageType = valtype;
            this.Registry = rf;
            this.Value = value;
            this.Key = key;
        }

        /// <summary>
        /// Every argument is required here; Value stays null.
        /// </summary>
        public SaveToVismaResultsModelItem(string errmsg, E.MessageType err, RegisterVACommon.E.ExcelPadRegistrys rf, RegisterVACommon.E.ExcelPadAddUpdateAction a, string key)
        {
            this.Message = errmsg;
            this.MessageType = err;
            this.Registry = rf;
            this.Action = a;
            this.Key = key;

        }

        public event PropertyChangedEventHandler PropertyChanged;

        public override string ToString()
        {
            // Message "X" with an ERROR type gives "Meddelande: X, Typ: " followed by the two
            // description texts.
            return "Meddelande: " + this.Message + ", Typ: " + this.ValidationTypeDisplay + ", Register: " + this.RegistryDisplay;
        }
        //Fire event
        public void FirePropertyChanged(string prop)
        {
            // With no subscribers the event is null, so a property change then only updates the
            // field.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
    }


}

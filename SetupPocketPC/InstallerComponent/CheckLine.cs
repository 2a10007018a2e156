/*
 * A user control for one check, made of a status image, a topic link and a status link; the owner
 * does the checking and repairing through the Check and Repair events. Clicking the topic link
 * runs DoCheck, which raises Check so the owner can set Status and StatusText, while clicking the
 * status link raises Repair, but only while the status is NotOK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace InstallerComponent
{
    [DefaultEvent("Check")]
    public partial class CheckLine : UserControl
    {
        /// <summary>
        /// The ordinal of each value indexes StatusImages (Check 0, OK 1, NotOK 2), so reordering
        /// the values changes which image shows.
        /// </summary>
        public enum Stati { Check, OK, NotOK };

        private EventHandler _checkHandler;

        /// <summary>
        /// Subscribers are combined into _checkHandler, which DoCheck invokes.
        /// </summary>
        public event EventHandler Check
        {
            add
            {
                _checkHandler = (EventHandler)Delegate.Combine(_checkHandler, value);
            }
            remove
            {
                _checkHandler = (EventHandler)Delegate.Remove(_checkHandler, value);
            }
        }

        private EventHandler _repairHandler;

        public event EventHandler Repair
        {
            add
            {
                _repairHandler = (EventHandler)Delegate.Combine(_repairHandler, value);
            }
            remove
            {
                _repairHandler = (EventHandler)Delegate.Remove(_repairHandler, value);
            }
        }

        private Stati _status;
        public CheckLine()
        {
            InitializeComponent();
            // Only the field is set here, so no image shows until Status is assigned once.
            _status = Stati.Check;
        }

        private void CheckLine_Load(object sender, EventArgs e)
        {
 
        }

        public Stati Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                this.StatusImage.Image = this.StatusImages.Images[(int)_status];
            }
        }

        private string _Thema;
        public string Thema
        {
            get
            {
                return _Thema;
            }
            set
            {
                _Thema = value;
                this.linkThema.Text = _Thema;
            }
        }

        [DefaultValue("")]
        public string StatusText
        {
            get
            {
                return this.linkStatus.Text;
            }
            set
            {
                this.linkStatus.Text = value;
            }
        }

        public bool OK
        {
            get
            {
                return _status == Stati.OK;
            }
        }


        private bool _inCheck;
        public bool DoCheck()
        {
            // _inCheck stops a handler that calls DoCheck again from re-entering; the nested call
            // just returns the current status.
            if ( ! _inCheck)
            {
                _inCheck = true;
                if (this._checkHandler != null)
                {
                    this._checkHandler(this, EventArgs.Empty);
                }
                _inCheck = false;
            }
            // With no subscriber the result is whatever status was last set.
            return this._status == Stati.OK;
        }

        private void linkThema_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DoCheck();
        }

        private void linkStatus_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (_repairHandler != null && _status == Stati.NotOK)
            {
                this._repairHandler(this, EventArgs.Empty);
            }
        }
    }
}

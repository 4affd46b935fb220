using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoMachineTranslationKit
{
    /// <summary>
    /// Machine Translator set up dialog.
    /// </summary>
    public partial class MTOptionsDialog : Dialog
    {
        /// <summary>
        /// Each wrapper reads its stored settings, so creating it is enough to prefill its fields.
        /// </summary>
        GoogleMT gmt;
        MicrosoftMT mmt;
        BeGlobalMT bgmt;
        MyMemoryMT mmmt;

        /// <summary>
        /// Gets or sets the type of the provider.
        /// </summary>
        /// <value>
        /// The type of the provider.
        /// </value>
        protected string ProviderType
        {
            get { return "lingo"; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MTOptionsDialog"/> class.
        /// </summary>
        public MTOptionsDialog()
        {
            InitializeComponent();

            if (TELTATRO.AppKit.Application.Shared != null && TELTATRO.AppKit.Application.Shared.Icon != null)
            {
                Icon = TELTATRO.AppKit.Application.Shared.Icon;
            }

            //because google machine translation is the default machine translator, it will be instantiated here to prepopulate corresponding fields
            gmt = new GoogleMT();
            txtGoogleKey.Text = gmt.MTKey;

            //because Microsoft machine translation is the secondary machine translator, it will be instantiated here to prepopulate corresponding fields
            mmt = new MicrosoftMT();
            txtMicrosoftClientID.Text = mmt.MTUser;
            txtMicrosoftClientSecret.Text = mmt.MTKey;

            //because beGlobal machine translation is the third machine translator, it will be instantiated here to prepopulate corresponding fields
            bgmt = new BeGlobalMT();
            txtBeGlobalUsername.Text = bgmt.MTUser;
            txtBeGlobalPassword.Text = bgmt.MTKey;
            txtAccountID.Text = bgmt.AccountId.ToString();

            //for prepopulating touch points 
            if (txtBeGlobalPassword.Text != "" && txtBeGlobalUsername.Text != "" && txtAccountID.Text != "")
            {
                LoadTouchPoints();
            }

            //because MyMemory machine translation is the fourth machine translator, it will be instantiated here to prepopulate corresponding fields
            mmmt = new MyMemoryMT();
            txtTranslatedKey.Text = mmmt.MTKey;
            txtTranslatedUsername.Text = mmmt.MTUser;

            cbMT_Concordance.Checked = Registry.Shared.GetBool("MT/Concordance", false);

            // Set last: it raises cbProvider_SelectedIndexChanged, which shows only the Google
            // panel.
            cbProvider.SelectedIndex = 0; //set google MT to be the first option to be set with saved info
        }

        /// <summary>
        /// Handles a command by passing it to the base dialog.
        /// </summary>
        /// <param name="cc">The command context</param>
        /// <returns>
        /// whether the command was handled
        /// </returns>
        public override bool OnCommand(CommandContext cc)
        {
            return base.OnCommand(cc);
        }

        /// <summary>
        /// set focus to the tabs which correspond to the calling mt provider
        /// </summary>
        /// <param name="provider"></param>
        public void SetControlFocus(MTProviders provider)
        {
            // The indices follow the order of cbProvider's items and must match
            // cbProvider_SelectedIndexChanged: 0 Google, 1 Microsoft, 2 MyMemory, 3 BeGlobal. Any
            // other provider leaves the selection as it is.
            switch (provider)
            {
                case MTProviders.GOOGLE:
                    cbProvider.SelectedIndex = 0;
                    break;
                case MTProviders.MICROSOFT:
                    cbProvider.SelectedIndex = 1;
                    break;
                case MTProviders.MYMEMORY:
                    cbProvider.SelectedIndex = 2;
                    break;
                case MTProviders.BEGLOBAL:
                    cbProvider.SelectedIndex = 3;
                    break;

            }
        }

        /// <summary>
        /// Saves the machine translation settings when the dialog closes.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Settings are stored only on OK. The BeGlobal user, password and account set by
            // loading touch points are already stored and stay even on Cancel.
            if (DialogResult == DialogResult.OK)
                SetMT();
            base.OnClosing(e);
        }

        private void SetMT()
        {
            //needed for valid machine translation and updating the machine translator settings 
            gmt.SetMTKey(txtGoogleKey.Text);

            mmt.SetMTKey(txtMicrosoftClientSecret.Text);
            mmt.SetMTUser(txtMicrosoftClientID.Text);

            bgmt.SetMTKey(txtBeGlobalPassword.Text);
            bgmt.SetMTUser(txtBeGlobalUsername.Text);
            // An account id that does not parse leaves the stored one unchanged.
            int accountId;
            if (int.TryParse(txtAccountID.Text, out accountId))
            {
                bgmt.AccountId = accountId;
            }
            // The touch point is saved only if touch points were loaded in this dialog; it is
            // matched by name, so with two equal names the last id read wins.
            if (bgmt.TouchPointIdsNames != null && bgmt.TouchPointIdsNames.Count > 0)
            {
                foreach (int id in bgmt.TouchPointIdsNames.Keys)
                {
                    if (bgmt.TouchPointIdsNames[id] == cbTouchPoint.SelectedValue.ToString())
                    {
                        bgmt.TouchPointId = id;
                    }
                }
            }

            mmmt.SetMTKey(txtTranslatedKey.Text);
            mmmt.SetMTUser(txtTranslatedUsername.Text);

            // Stored as "True" or "False" and read back with GetBool.
            Registry.Shared.SetAttribute("MT/Concordance", cbMT_Concordance.Checked.ToString());
        }

        /// <summary>
        /// Option clicked event, no exact operation.
        /// </summary>
        /// <param name="c">The button control clicked.</param>
        /// <returns></returns>
        protected override bool OnControlClicked(Control c)
        {
            return base.OnControlClicked(c);
        }

        /// <summary>
        /// On Dialog Init.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnDialogInit(EventArgs e)
        {
            base.OnDialogInit(e);
        }

        /// <summary>
        /// Validates the input during the dialog closing event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnValidateInput(CancelEventArgs e)
        {
            base.OnValidateInput(e);
        }

        /// <summary>
        /// Hides the OK and Cancel buttons when the dialog is not the root dialog.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnDialogActivated(EventArgs e)
        {
            base.OnDialogActivated(e);
            if (!IsRootDialog)
            {
                mOK.Visible = false;
                mCancel.Visible = false;
            }
        }

        private void MTOptionsDialog_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// On sdl begloabel touchpoiont button click, refreshes bgmt with user input account settings, then loads touchpoints
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLoadTouch_Click(object sender, EventArgs e)
        {
            try { 
                // Empty fields do nothing, without a message; an account id that is not a number
                // throws in int.Parse and is reported.
                if (txtBeGlobalPassword.Text != "" && txtBeGlobalUsername.Text != "" && txtAccountID.Text != "")
                {
                    // Stored now, before OK, because GetTouchPointAndLangID reads user, key and
                    // account from the settings.
                    bgmt.SetMTKey(txtBeGlobalPassword.Text);
                    bgmt.SetMTUser(txtBeGlobalUsername.Text);
                    bgmt.AccountId = int.Parse(txtAccountID.Text);

                    LoadTouchPoints();                    
                }
            }
            catch
            {
                UA.ReportException("Account settings are not set correctly.");
            }
        }

        /// <summary>
        /// Handles loading and reloading of touch points.
        /// </summary>
        private void LoadTouchPoints()
        {
            try
            {
                bgmt.GetTouchPointAndLangID();
                List<string> touchPoints = new List<string>();

                foreach(string tpName in bgmt.TouchPointIdsNames.Values)
                {
                    touchPoints.Add(tpName);
                }

                // Names in the dictionary's order; SetMT maps the chosen name back to its id.
                cbTouchPoint.DataSource = touchPoints;

                // 0 means no touch point chosen yet. A stored id the account no longer has throws
                // here and is reported like a failed load, with the list already shown.
                if (bgmt.TouchPointId != 0)
                {
                    cbTouchPoint.SelectedItem = bgmt.TouchPointIdsNames[bgmt.TouchPointId].ToString();
                }
                
            }
            catch (Exception tpEx)
            {
                UA.ReportException("Touchpoints could not be loaded. " + tpEx.Message);
            }
        }

        /// <summary>
        /// Handles on change of provider combobox, manages which settings to show/hide.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            //hide all setting panels to begin
            pnlGoogle.Visible = false;
            pnlMicrosoft.Visible = false;
            pnlMyMemory.Visible = false;
            pnlBeGlobal.Visible = false;

            //if first option selected, show google panel
            if (cbProvider.SelectedIndex == 0)
            {
                pnlGoogle.Visible = true;
            }

            //if second option selected, show microsoft panel
            else if (cbProvider.SelectedIndex == 1)
            {
                pnlMicrosoft.Visible = true;
            }

            //if third option selected, show mymemory panel
            else if (cbProvider.SelectedIndex == 2)
            {
                pnlMyMemory.Visible = true;
            }

            //otherwise show begloabl panel 
            else
            {
                pnlBeGlobal.Visible = true;
            }
        }
    }
}

/*
 * A settings dialog that edits a Profile: the caller passes the profile to SetProfile, which
 * copies its values into the controls, then shows the form. Save copies the control values back,
 * calls the profile's Save, sets ProfileSaved and closes the form. Cancel closes it through
 * DialogResult.Cancel and leaves the profile untouched. The proxy fields are enabled only while
 * the UseProxy box is checked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SydaTor
{
	public class Settings : System.Windows.Forms.Form
	{
		private Label UserIdLabel;
		private Label PasswordLabel;
		private GroupBox ProxyGroupBox;
		private Label ProxyUsernameLabel;
		private Label ProxyUriLabel;
		private Label ProxyPasswordLabel;
		private Label ProxyUriExample;
		private TextBox UserId;
		private TextBox Password;
		private CheckBox HideIcon;
		private CheckBox UseProxy;
		private TextBox ProxyUri;
		private TextBox ProxyUsername;
		private TextBox ProxyPassword;
		private Button SaveButton;
		private Button CancelButton;
		private CheckBox AllowOthers;
		private Label BrowserLabel;
		private ComboBox Browser;

		private Profile UserProfile;
		/// <summary>
		/// Only SaveButton_Click sets this to true, so the caller can read it after the dialog
		/// closes to learn whether the profile was stored.
		/// </summary>
		public bool ProfileSaved;
		private System.Windows.Forms.MainMenu mainMenu1;
		private LinkLabel PasswordHelpLabel;
		private LinkLabel ProxyHelpLabel;
		private TextBox ProxyDomain;
		private Label ProxyDomainLabel;
		private System.ComponentModel.Container components = null;

		public Settings()
		{
			InitializeComponent();
			// The designer creates the group disabled, so this lines it up with the checkbox's
			// starting state.
			ProxyGroupBox.Enabled = UseProxy.Checked;
		}
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Settings));
			this.UserIdLabel = new System.Windows.Forms.Label();
			this.PasswordLabel = new System.Windows.Forms.Label();
			this.ProxyGroupBox = new System.Windows.Forms.GroupBox();
			this.ProxyUriLabel = new System.Windows.Forms.Label();
			this.ProxyUri = new System.Windows.Forms.TextBox();
			this.ProxyHelpLabel = new System.Windows.Forms.LinkLabel();
			this.ProxyUriExample = new System.Windows.Forms.Label();
			this.ProxyDomainLabel = new System.Windows.Forms.Label();
			this.ProxyDomain = new System.Windows.Forms.TextBox();
			this.ProxyUsernameLabel = new System.Windows.Forms.Label();
			this.ProxyUsername = new System.Windows.Forms.TextBox();
			this.ProxyPasswordLabel = new System.Windows.Forms.Label();
			this.ProxyPassword = new System.Windows.Forms.TextBox();
			this.UseProxy = new System.Windows.Forms.CheckBox();
			this.UserId = new System.Windows.Forms.TextBox();
			this.Password = new System.Windows.Forms.TextBox();
			this.HideIcon = new System.Windows.Forms.CheckBox();
			this.SaveButton = new System.Windows.Forms.Button();
			this.CancelButton = new System.Windows.Forms.Button();
			this.AllowOthers = new System.Windows.Forms.CheckBox();
			this.BrowserLabel = new System.Windows.Forms.Label();
			this.Browser = new System.Windows.Forms.ComboBox();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.PasswordHelpLabel = new System.Windows.Forms.LinkLabel();
			this.ProxyGroupBox.SuspendLayout();
			this.SuspendLayout();
			this.UserIdLabel.Location = new System.Drawing.Point(8, 8);
			this.UserIdLabel.Name = "UserIdLabel";
			this.UserIdLabel.Size = new System.Drawing.Size(88, 16);
			this.UserIdLabel.TabIndex = 0;
			this.UserIdLabel.Text = "Email Address:";
			this.UserIdLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.PasswordLabel.Location = new System.Drawing.Point(8, 32);
			this.PasswordLabel.Name = "PasswordLabel";
			this.PasswordLabel.Size = new System.Drawing.Size(88, 16);
			this.PasswordLabel.TabIndex = 2;
			this.PasswordLabel.Text = "CALLETIX Password:";
			this.PasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ProxyGroupBox.Controls.Add(this.ProxyUriLabel);
			this.ProxyGroupBox.Controls.Add(this.ProxyUri);
			this.ProxyGroupBox.Controls.Add(this.ProxyHelpLabel);
			this.ProxyGroupBox.Controls.Add(this.ProxyUriExample);
			this.ProxyGroupBox.Controls.Add(this.ProxyDomainLabel);
			this.ProxyGroupBox.Controls.Add(this.ProxyDomain);
			this.ProxyGroupBox.Controls.Add(this.ProxyUsernameLabel);
			this.ProxyGroupBox.Controls.Add(this.ProxyUsername);
			this.ProxyGroupBox.Controls.Add(this.ProxyPasswordLabel);
			this.ProxyGroupBox.Controls.Add(this.ProxyPassword);
			this.ProxyGroupBox.Enabled = false;
			this.ProxyGroupBox.Location = new System.Drawing.Point(8, 128);
			this.ProxyGroupBox.Name = "ProxyGroupBox";
			this.ProxyGroupBox.Size = new System.Drawing.Size(240, 128);
			this.ProxyGroupBox.TabIndex = 8;
			this.ProxyGroupBox.TabStop = false;
			this.ProxyGroupBox.Text = "HTTP Proxy Information";
			this.ProxyUriLabel.Location = new System.Drawing.Point(8, 16);
			this.ProxyUriLabel.Name = "ProxyUriLabel";
			this.ProxyUriLabel.Size = new System.Drawing.Size(64, 16);
			this.ProxyUriLabel.TabIndex = 9;
			this.ProxyUriLabel.Text = "URI:";
			this.ProxyUriLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ProxyUri.Location = new System.Drawing.Point(72, 16);
			this.ProxyUri.Name = "ProxyUri";
			this.ProxyUri.Size = new System.Drawing.Size(160, 20);
			this.ProxyUri.TabIndex = 10;
			this.ProxyUri.Text = "";
			this.ProxyHelpLabel.Location = new System.Drawing.Point(8, 40);
			this.ProxyHelpLabel.Name = "ProxyHelpLabel";
			this.ProxyHelpLabel.Size = new System.Drawing.Size(64, 16);
			this.ProxyHelpLabel.TabIndex = 11;
			this.ProxyHelpLabel.TabStop = true;
			this.ProxyHelpLabel.Text = "Proxy Help";
			this.ProxyHelpLabel.LinkClicked+=new LinkLabelLinkClickedEventHandler(ProxyHelpLabel_LinkClicked);
			this.ProxyUriExample.Location = new System.Drawing.Point(80, 40);
			this.ProxyUriExample.Name = "ProxyUriExample";
			this.ProxyUriExample.Size = new System.Drawing.Size(152, 16);
			this.ProxyUriExample.TabIndex = 12;
			this.ProxyUriExample.Text = "Ex: http://127.0.0.1:80/";
			this.ProxyDomainLabel.Location = new System.Drawing.Point(8, 56);
			this.ProxyDomainLabel.Name = "ProxyDomainLabel";
			this.ProxyDomainLabel.Size = new System.Drawing.Size(64, 16);
			this.ProxyDomainLabel.TabIndex = 13;
			this.ProxyDomainLabel.Text = "Domain:";
			this.ProxyDomainLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ProxyDomain.Location = new System.Drawing.Point(72, 56);
			this.ProxyDomain.Name = "ProxyDomain";
			this.ProxyDomain.Size = new System.Drawing.Size(160, 20);
			this.ProxyDomain.TabIndex = 14;
			this.ProxyDomain.Text = "";
			this.ProxyUsernameLabel.Location = new System.Drawing.Point(8, 80);
			this.ProxyUsernameLabel.Name = "ProxyUsernameLabel";
			this.ProxyUsernameLabel.Size = new System.Drawing.Size(64, 16);
			this.ProxyUsernameLabel.TabIndex = 15;
			this.ProxyUsernameLabel.Text = "Username:";
			this.ProxyUsernameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ProxyUsername.Location = new System.Drawing.Point(72, 80);
			this.ProxyUsername.Name = "ProxyUsername";
			this.ProxyUsername.Size = new System.Drawing.Size(160, 20);
			this.ProxyUsername.TabIndex = 16;
			this.ProxyUsername.Text = "";
			this.ProxyPasswordLabel.Location = new System.Drawing.Point(8, 104);
			this.ProxyPasswordLabel.Name = "ProxyPasswordLabel";
			this.ProxyPasswordLabel.Size = new System.Drawing.Size(64, 16);
			this.ProxyPasswordLabel.TabIndex = 17;
			this.ProxyPasswordLabel.Text = "Password:";
			this.ProxyPasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ProxyPassword.Location = new System.Drawing.Point(72, 104);
			this.ProxyPassword.Name = "ProxyPassword";
			this.ProxyPassword.PasswordChar = '*';
			this.ProxyPassword.Size = new System.Drawing.Size(160, 20);
			this.ProxyPassword.TabIndex = 17;
			this.ProxyPassword.Text = "";
			this.UseProxy.Location = new System.Drawing.Point(8, 104);
			this.UseProxy.Name = "UseProxy";
			this.UseProxy.Size = new System.Drawing.Size(240, 16);
			this.UseProxy.TabIndex = 7;
			this.UseProxy.Text = "Use HTTP Proxy when checking for turns.";
			this.UseProxy.CheckStateChanged+=new EventHandler(UseProxy_CheckStateChanged);
			this.UserId.Location = new System.Drawing.Point(96, 8);
			this.UserId.Name = "UserId";
			this.UserId.Size = new System.Drawing.Size(144, 20);
			this.UserId.TabIndex = 1;
			this.UserId.Text = "";
			this.Password.Location = new System.Drawing.Point(96, 32);
			this.Password.Name = "Password";
			this.Password.PasswordChar = '*';
			this.Password.Size = new System.Drawing.Size(144, 20);
			this.Password.TabIndex = 3;
			this.Password.Text = "";
			this.HideIcon.Location = new System.Drawing.Point(8, 264);
			this.HideIcon.Name = "HideIcon";
			this.HideIcon.Size = new System.Drawing.Size(232, 16);
			this.HideIcon.TabIndex = 18;
			this.HideIcon.Text = "Hide icon when no turns are waiting.";
			this.SaveButton.Location = new System.Drawing.Point(32, 320);
			this.SaveButton.Name = "SaveButton";
			this.SaveButton.TabIndex = 20;
			this.SaveButton.Text = "Save";
			this.SaveButton.Click+=new EventHandler(SaveButton_Click);
			this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelButton.Location = new System.Drawing.Point(144, 320);
			this.CancelButton.Name = "CancelButton";
			this.CancelButton.TabIndex = 21;
			this.CancelButton.Text = "Cancel";
			this.AllowOthers.Location = new System.Drawing.Point(8, 280);
			this.AllowOthers.Name = "AllowOthers";
			this.AllowOthers.Size = new System.Drawing.Size(232, 24);
			this.AllowOthers.TabIndex = 19;
			this.AllowOthers.Text = "Allow your turns in other user\'s desktops.";
			this.BrowserLabel.Location = new System.Drawing.Point(32, 80);
			this.BrowserLabel.Name = "BrowserLabel";
			this.BrowserLabel.Size = new System.Drawing.Size(64, 16);
			this.BrowserLabel.TabIndex = 5;
			this.BrowserLabel.Text = "Browser:";
			this.BrowserLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.Browser.ImeMode = System.Windows.Forms.ImeMode.On;
			this.Browser.Items.AddRange(new object[] {
														 "Default",
														 "Internet Explorer",
														 "Firefox",
														 "Netscape"});
			this.Browser.Location = new System.Drawing.Point(96, 80);
			this.Browser.Name = "Browser";
			this.Browser.Size = new System.Drawing.Size(144, 21);
			this.Browser.TabIndex = 6;
			this.PasswordHelpLabel.Location = new System.Drawing.Point(96, 56);
			this.PasswordHelpLabel.Name = "PasswordHelpLabel";
			this.PasswordHelpLabel.Size = new System.Drawing.Size(80, 16);
			this.PasswordHelpLabel.TabIndex = 4;
			this.PasswordHelpLabel.TabStop = true;
			this.PasswordHelpLabel.Text = "Password Help";
			this.PasswordHelpLabel.LinkClicked+=new LinkLabelLinkClickedEventHandler(PasswordHelpLabel_LinkClicked);
			this.AcceptButton = this.SaveButton;
			base.CancelButton = this.CancelButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(250, 344);
			this.Controls.Add(this.UserIdLabel);
			this.Controls.Add(this.UserId);
			this.Controls.Add(this.PasswordLabel);
			this.Controls.Add(this.Password);
			this.Controls.Add(this.PasswordHelpLabel);
			this.Controls.Add(this.BrowserLabel);
			this.Controls.Add(this.Browser);
			this.Controls.Add(this.UseProxy);
			this.Controls.Add(this.ProxyGroupBox);
			this.Controls.Add(this.HideIcon);
			this.Controls.Add(this.AllowOthers);
			this.Controls.Add(this.SaveButton);
			this.Controls.Add(this.CancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "Settings";
			this.Text = "Settings - SydaTor";
			this.ProxyGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void UseProxy_CheckStateChanged(object sender, System.EventArgs e)
		{
			ProxyGroupBox.Enabled = UseProxy.Checked;
		}
		/// <summary>
		/// SetProfile must have run first so that UserProfile is set. Text fields are trimmed but
		/// both passwords are not, so their spaces are kept. A blank browser is saved as "Default".
		/// </summary>
		private void SaveButton_Click(object sender, System.EventArgs e)
		{
			UserProfile.CalletixUserId = UserId.Text.Trim();
			UserProfile.CalletixPassword = Password.Text;
			UserProfile.Browser = Browser.Text.Trim();
			if (UserProfile.Browser == "") {
				UserProfile.Browser = "Default";
			}
			UserProfile.UseProxy = UseProxy.Checked;
			UserProfile.ProxyUri = ProxyUri.Text.Trim();
			UserProfile.ProxyDomain = ProxyDomain.Text.Trim();
			UserProfile.ProxyUsername = ProxyUsername.Text.Trim();
			UserProfile.ProxyPassword = ProxyPassword.Text;
			UserProfile.HideIcon = HideIcon.Checked;
			UserProfile.AllowOthers = AllowOthers.Checked;
			UserProfile.Save();
			ProfileSaved = true;
			Close();
		}

		public void SetProfile(Profile UserProfile) {
			this.UserProfile = UserProfile;
			UserId.Text = this.UserProfile.CalletixUserId;
			Password.Text = this.UserProfile.CalletixPassword;
			// The match is exact and case-sensitive, so a stored value such as "firefox" is added
			// as an extra entry at the top of the list. The insert happens after the loop, so
			// Items is never changed while it is being enumerated.
			bool browserListed = false;
			foreach(String browserName in Browser.Items) {
				browserListed |=browserName == this.UserProfile.Browser;
			}
			if (!browserListed) {
				Browser.Items.Insert(0,this.UserProfile.Browser);
			}
			Browser.Text = this.UserProfile.Browser;
			UseProxy.Checked = this.UserProfile.UseProxy;
			ProxyUri.Text = this.UserProfile.ProxyUri;
			ProxyDomain.Text = this.UserProfile.ProxyDomain;
			ProxyUsername.Text = this.UserProfile.ProxyUsername;
			ProxyPassword.Text = this.UserProfile.ProxyPassword;
			HideIcon.Checked = this.UserProfile.HideIcon;
			AllowOthers.Checked = this.UserProfile.AllowOthers;
			// Setting Checked raises no event when the value is unchanged, so the group's state is
			// set here directly.
			ProxyGroupBox.Enabled = UseProxy.Checked;

		}
		private void PasswordHelpLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			SydaTorApp.DoOpenWebPage("http://ZalviVio.com/Downloads/PasswordHelp");
		}
		private void ProxyHelpLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			SydaTorApp.DoOpenWebPage("http://ZalviVio.com/Downloads/ProxyHelp");
		}
	}
}

using System;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace SydaTor
{
	public class SydaTorApp
	{
		public static Profile UserProfile;
		public NotifyIcon TrayIcon = new NotifyIcon();
		public CalletixInactivityMonitor Monitor = new CalletixInactivityMonitor();

		public SydaTorApp(Profile profile)
		{
			UserProfile = profile;
			TrayIcon.Icon = (Icon)new ResourceManager(typeof(Settings)).GetObject("$this.Icon");
			TrayIcon.Text = "SydaTor";
			TrayIcon.ContextMenu = new ContextMenu();
			TrayIcon.ContextMenu.MenuItems.Add("Settings...", new EventHandler(SettingsClicked));
			TrayIcon.ContextMenu.MenuItems.Add("About...", new EventHandler(AboutClicked));
			TrayIcon.ContextMenu.MenuItems.Add("Exit", new EventHandler(ExitClicked));
			TrayIcon.Visible = true;
		}

		[STAThread]
		static void Main()
		{
			SydaTorApp app = new SydaTorApp(Profile.Load());
			if (UserProfile.CalletixUserId == "") {
				app.ShowSettings();
			}
			Application.Run();
		}

		public void ShowSettings()
		{
			using (Settings settings = new Settings()) {
				settings.SetProfile(UserProfile);
				settings.ShowDialog();
			}
		}

		private void SettingsClicked(object sender, EventArgs e) {ShowSettings();}
		private void AboutClicked(object sender, EventArgs e) {new About().ShowDialog();}
		private void ExitClicked(object sender, EventArgs e)
		{
			TrayIcon.Visible = false;
			Application.Exit();
		}

		public static void DoOpenWebPage(string url)
		{
			switch (UserProfile.Browser) {
				case "Default": Process.Start(url); break;
				case "Internet Explorer": Process.Start("iexplore", url); break;
				case "Firefox": Process.Start("firefox", url); break;
				case "Netscape": Process.Start("netscape", url); break;
				default: Process.Start(UserProfile.Browser, url); break;
			}
		}
	}
}

/*
 * Runs as a tray icon whose context menu lists the turns the web service reports and opens them in
 * the profile's browser. Main shows the settings dialog when no user id is stored and otherwise
 * checks at once, then runs the message loop with no main form. Later checks come from the timer,
 * from the monitor's activity event, from Check Now and after settings are saved. The profile sits
 * in a static field, so DoOpenWebPage and every instance share it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using com.ZalviVio.WebServices;

namespace SydaTor
{
	public class SydaTorApp
	{
		public static Profile UserProfile;
		public NotifyIcon TrayIcon = new NotifyIcon();
		public CalletixInactivityMonitor Monitor = new CalletixInactivityMonitor();
		public Timer CheckTimer = new Timer();

		public SydaTorApp(Profile profile)
		{
			UserProfile = profile;
			TrayIcon.Icon = (Icon)new ResourceManager(typeof(Settings)).GetObject("$this.Icon");
			TrayIcon.Text = "SydaTor";
			TrayIcon.BalloonTipTitle = "SydaTor";
			TrayIcon.ContextMenu = new ContextMenu();
			// An empty list gives the menu only its four fixed commands until a check succeeds.
			BuildMenu(new CalletixMyTurn[0], null);
			TrayIcon.Visible = true;
			CheckTimer.Interval = 60000;
			CheckTimer.Tick += new EventHandler(CheckTimerTick);
			Monitor.OnActivity += new EventHandler(CheckNow);
		}

		[STAThread]
		static void Main()
		{
			SydaTorApp app = new SydaTorApp(Profile.Load());
			if (UserProfile.CalletixUserId == "") {
				app.ShowSettings();
			} else {
				app.CheckTurns();
			}
			Application.Run();
		}

		private void BuildMenu(CalletixMyTurn[] turns, string playAllUrl)
		{
			Menu.MenuItemCollection items = TrayIcon.ContextMenu.MenuItems;
			items.Clear();
			foreach (CalletixMyTurn turn in turns) {
				string url = turn.Url;
				// url is copied on each pass so that each item's delegate opens its own turn's
				// address.
				items.Add(turn.Title, delegate {DoOpenWebPage(url);});
			}
			if (turns.Length > 0) {
				items.Add("Play All", delegate {DoOpenWebPage(playAllUrl);});
				items.Add("-");
			}
			items.Add("Check Now", new EventHandler(CheckNow));
			items.Add("Settings...", new EventHandler(SettingsClicked));
			items.Add("About...", new EventHandler(AboutClicked));
			items.Add("Exit", new EventHandler(ExitClicked));
		}

		// Asks the service for the turns waiting, through the profile's proxy when it has one,
		// shows them, and sets the next check after the interval the service asks for.
		public void CheckTurns()
		{
			// The timer is stopped for the check and started again at its end, so the next tick
			// comes a full interval after this check, even a failed one.
			CheckTimer.Stop();
			SydaTorervice service = new SydaTorervice();
			if (UserProfile.UseProxy) {
				WebProxy proxy = new WebProxy(UserProfile.ProxyUri);
				proxy.Credentials = new NetworkCredential(UserProfile.ProxyUsername, UserProfile.ProxyPassword, UserProfile.ProxyDomain);
				service.Proxy = proxy;
			}
			SydaTorResponse response;
			try {
				response = service.GetTurns(UserProfile.CalletixUserId, UserProfile.CalletixPassword,
					"SydaTor " + Assembly.GetExecutingAssembly().GetName().Version);
			} catch (Exception e) {
				// Any exception, such as an unreachable proxy, becomes Status -1 with its message
				// and takes the same failure path.
				response = new SydaTorResponse();
				response.Status = -1;
				response.Message = e.Message;
			}
			if (response.Status != 0) {
				// The icon is made visible even with HideIcon so that the balloon shows; the menu
				// and text keep what the last successful check left.
				TrayIcon.Visible = true;
				TrayIcon.BalloonTipText = "Checking for turns failed: " + response.Message;
				TrayIcon.ShowBalloonTip(10000);
			} else {
				CalletixMyTurn[] turns = response.Turns == null ? new CalletixMyTurn[0] : response.Turns;
				BuildMenu(turns, response.PlayAllUrl);
				TrayIcon.Text = "SydaTor - " + turns.Length + " turns waiting";
				// With HideIcon set, the icon shows only while a turn waits: 0 turns and HideIcon
				// gives false.
				TrayIcon.Visible = turns.Length > 0 || !UserProfile.HideIcon;
			}
			// The service gives seconds, so 60 becomes 60000 ms; 0 or less keeps the current
			// interval.
			if (response.Interval > 0) {
				CheckTimer.Interval = response.Interval * 1000;
			}
			if (response.UpgradePage != null && response.UpgradePage != "" && MessageBox.Show(
				"A new version of SydaTor is available. Open its page?", "SydaTor", MessageBoxButtons.YesNo) == DialogResult.Yes) {
				DoOpenWebPage(response.UpgradePage);
			}
			CheckTimer.Start();
		}

		private void CheckTimerTick(object sender, EventArgs e)
		{
			if (!Monitor.IsInactive) {
				CheckTurns();
			}
		}

		public void ShowSettings()
		{
			using (Settings settings = new Settings()) {
				settings.SetProfile(UserProfile);
				settings.ShowDialog();
				if (settings.ProfileSaved) {
					CheckTurns();
				}
			}
		}

		private void CheckNow(object sender, EventArgs e) {CheckTurns();}
		private void SettingsClicked(object sender, EventArgs e) {ShowSettings();}
		private void AboutClicked(object sender, EventArgs e) {new About().ShowDialog();}
		private void ExitClicked(object sender, EventArgs e)
		{
			TrayIcon.Visible = false;
			Application.Exit();
		}

		public static void DoOpenWebPage(string url)
		{
			// Default hands the address to the shell; any other name is started as a program with
			// the address as its argument.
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

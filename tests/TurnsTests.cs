using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using com.ZalviVio.WebServices;
using NUnit.Framework;
using ZalviVio.Stubs;

namespace SydaTor.Tests
{
	// Checks for turns against the web service stand-in, started here on a free port of 127.0.0.1.
	[TestFixture]
	public class TurnsTests
	{
		ZalviVioService service;
		string proxyUri;

		static int FreePort()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			return port;
		}

		[TestFixtureSetUp]
		public void StartService()
		{
			int port = FreePort();
			string accounts = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accounts.xml");
			service = new ZalviVioService(port, accounts);
			// Trust the stand-in's certificate for the service's https address, in this run's own user store.
			Process.Start("cert-sync", "--quiet --user " + Path.ChangeExtension(accounts, ".pem")).WaitForExit();
			proxyUri = "http://127.0.0.1:" + port + "/";
		}

		[TestFixtureTearDown]
		public void StopService() {service.Stop();}

		static SydaTorApp NewApp(string userId, string password, string proxyUri, bool hideIcon, string browser)
		{
			Profile profile = new Profile();
			profile.CalletixUserId = userId;
			profile.CalletixPassword = password;
			profile.UseProxy = true;
			profile.ProxyUri = proxyUri;
			profile.HideIcon = hideIcon;
			profile.Browser = browser;
			return new SydaTorApp(profile);
		}

		static SydaTorApp Check(string userId, string password, string proxyUri, bool hideIcon, string browser)
		{
			SydaTorApp app = NewApp(userId, password, proxyUri, hideIcon, browser);
			app.CheckTurns();
			return app;
		}

		[Test]
		public void TheTrayMenuListsTheWaitingTurnsAndOpensThem()
		{
			string opened;
			// The expected titles and addresses are those of the player account in accounts.xml.
			SydaTorApp app = Check("player@example.com", "secret", proxyUri, false, SydaTorTests.RecordingBrowser(out opened));
			Menu.MenuItemCollection items = app.TrayIcon.ContextMenu.MenuItems;
			Assert.AreEqual("Chess: your move against Ann", items[0].Text);
			Assert.AreEqual("Go: your move against Ben", items[1].Text);
			Assert.AreEqual("Play All", items[2].Text);
			Assert.AreEqual("SydaTor - 2 turns waiting", app.TrayIcon.Text);
			// 60000 is the constructor's interval, kept because that account gives no positive
			// Interval.
			Assert.AreEqual(60000, app.CheckTimer.Interval);
			items[1].PerformClick();
			// items[1] is Ben's turn, so its address is the one opened.
			Assert.AreEqual("http://games.example.com/play?player=21\n", SydaTorTests.Opened(opened));
			items[2].PerformClick();
			Assert.AreEqual("http://games.example.com/play-all\n", SydaTorTests.Opened(opened));
		}

		[Test]
		public void AWrongPasswordOrAFailedCallIsShownAndCheckingGoesOn()
		{
			SydaTorApp app = Check("player@example.com", "wrong", proxyUri, true, "Default");
			Assert.AreEqual("Checking for turns failed: Wrong email address or password.", app.TrayIcon.BalloonTipText);
			// A failed check leaves the menu the constructor built, so Check Now comes first, and
			// HideIcon doesn't hide the icon after a failure.
			Assert.AreEqual("Check Now", app.TrayIcon.ContextMenu.MenuItems[0].Text);
			Assert.IsTrue(app.TrayIcon.Visible);
			Assert.IsTrue(app.CheckTimer.Enabled);

			// A proxy on a port where nothing listens makes the call throw, which takes the Status
			// -1 path.
			app = Check("player@example.com", "secret", "http://127.0.0.1:" + FreePort() + "/", false, "Default");
			StringAssert.StartsWith("Checking for turns failed: ", app.TrayIcon.BalloonTipText);
			Assert.IsTrue(app.CheckTimer.Enabled);
		}

		[Test]
		public void HideIconHidesTheIconWhileNoTurnsWait()
		{
			SydaTorApp app = Check("idle@example.com", "secret", proxyUri, true, "Default");
			Assert.IsFalse(app.TrayIcon.Visible);
			Assert.AreEqual("SydaTor - 0 turns waiting", app.TrayIcon.Text);
			// UserProfile is static, so this changes what this app's next check sends; the player
			// account has turns, so the icon shows again.
			SydaTorApp.UserProfile.CalletixUserId = "player@example.com";
			app.CheckTurns();
			Assert.IsTrue(app.TrayIcon.Visible);
		}

		[Test]
		public void TimedChecksWaitWhileInactiveAndActivityChecksAtOnce()
		{
			SydaTorApp app = NewApp("player@example.com", "secret", proxyUri, false, "Default");
			app.Monitor.InactivityPeriod = TimeSpan.Zero;
			app.CheckTimer.Interval = 50;
			app.CheckTimer.Start();
			Menu.MenuItemCollection items = app.TrayIcon.ContextMenu.MenuItems;
			// With the timer at 50 ms, the first wait expects no check while the monitor counts as
			// inactive; the cursor move after it is expected to bring a check through the
			// monitor's activity event.
			Assert.IsFalse(SydaTorTests.PumpUntil(delegate {return items[0].Text != "Check Now";}, 1));
			Cursor.Position = new System.Drawing.Point(Cursor.Position.X + 10, Cursor.Position.Y + 10);
			Assert.IsTrue(SydaTorTests.PumpUntil(delegate {return items[0].Text != "Check Now";}, 5));
		}

		[Test]
		public void TheServiceAnswersItsThreeCalls()
		{
			SydaTorervice soap = new SydaTorervice();
			soap.Url = proxyUri + "Soap/Service.asmx";
			SydaTorResponse turns = soap.GetTurns("player@example.com", "secret", "SydaTor 1.0.0.0");
			Assert.AreEqual(0, turns.Status);
			Assert.AreEqual(21, turns.Turns[1].PlayerId);
			CalletixMyGamesResponse games = soap.GetGames("player@example.com", "secret", "SydaTor 1.0.0.0");
			Assert.AreEqual("Ann", games.Games[0].Players[1].Title);
			games = soap.GetGames("player@example.com", "wrong", "SydaTor 1.0.0.0");
			// A wrong password gives Status 1 and no Games.
			Assert.AreEqual(1, games.Status);
			Assert.IsNull(games.Games);
			Assert.AreEqual("qZk+NkcGgWq6PiVxeFDCbJzQ2J0=", soap.GetEncryption("abc").Value);

			// The Begin/End pairs from a caller with no Windows Forms context: under Mono they post their
			// steps to the caller's context, which this thread, blocked in End, would never run.
			System.Threading.SynchronizationContext.SetSynchronizationContext(null);
			Assert.AreEqual(2, soap.EndGetTurns(soap.BeginGetTurns("player@example.com", "secret", "SydaTor 1.0.0.0", null, null)).Turns.Length);
			Assert.AreEqual(1, soap.EndGetGames(soap.BeginGetGames("player@example.com", "secret", "SydaTor 1.0.0.0", null, null)).Games.Length);
			Assert.AreEqual("qZk+NkcGgWq6PiVxeFDCbJzQ2J0=", soap.EndGetEncryption(soap.BeginGetEncryption("abc", null, null)).Value);
		}
	}
}

/*
 * NUnit tests that drive the Settings, About and SydaTorApp forms through their named controls and
 * check CalletixInactivityMonitor by moving the real cursor. Profile persistence is checked by
 * reading and deleting the registry key directly, so each test starts from a cleared key in both
 * hives. Settings are filled and saved through SaveInSettings. Browser launches are observed
 * through a script that records its argument, and Opened reads it back. PumpUntil keeps the
 * WinForms message loop running while a test waits for a file, a timer or a monitor event.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;

namespace SydaTor.Tests
{
	// Run with HOME and MONO_REGISTRY_PATH pointing at empty folders: Profile uses the registry.
	[TestFixture]
	public class SydaTorTests
	{
		/// <summary>
		/// The same subkey is used under both CurrentUser and LocalMachine; the tests inspect and
		/// delete it to see which hive a profile went to.
		/// </summary>
		const string KeyName = @"Software\ZalviVio\SydaTor";

		[SetUp]
		public void ClearProfiles()
		{
			// Passing false makes a missing key harmless; clearing both hives stops a shared
			// profile from a previous test reaching Profile.Load.
			Registry.CurrentUser.DeleteSubKeyTree(KeyName, false);
			Registry.LocalMachine.DeleteSubKeyTree(KeyName, false);
		}

		// A browser program of the user's own that writes down the url it is given.
		internal static string RecordingBrowser(out string opened)
		{
			// A fresh folder per call keeps recorded urls from different tests apart.
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			string browser = Path.Combine(folder, "browser.sh");
			opened = Path.Combine(folder, "opened");
			// The script writes to a side file and then renames it, so File.Exists turns true only
			// once the url is fully written; echo adds the trailing newline the tests expect.
			File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > " + opened + ".new && mv " + opened + ".new " + opened + "\n");
			// Waiting for chmod ensures the script is executable before any test saves it as the
			// browser.
			Process.Start("chmod", "+x " + browser).WaitForExit();
			return browser;
		}

		internal static string Opened(string opened)
		{
			// If nothing appears within the default 5 seconds, ReadAllText throws and the test
			// fails.
			PumpUntil(delegate {return File.Exists(opened);});
			string url = File.ReadAllText(opened);
			// Deleting the record lets a later call wait for the next launch rather than reread
			// this one.
			File.Delete(opened);
			return url;
		}

		/// <summary>
		/// The search is recursive into child containers and throws if no control has that name.
		/// </summary>
		static Control Find(Form form, string name) {return form.Controls.Find(name, true)[0];}

		static void SaveInSettings(Profile profile, string userId, string browser, bool allowOthers)
		{
			Settings settings = new Settings();
			settings.SetProfile(profile);
			settings.Show();
			Find(settings, "UserId").Text = userId;
			Find(settings, "Browser").Text = browser;
			((CheckBox)Find(settings, "AllowOthers")).Checked = allowOthers;
			((Button)Find(settings, "SaveButton")).PerformClick();
		}

		[Test]
		public void SettingsSavesEveryFieldAndANewStartLoadsThem()
		{
			Settings settings = new Settings();
			settings.SetProfile(Profile.Load());
			settings.Show();
			Assert.AreEqual("Default", Find(settings, "Browser").Text);
			Assert.IsFalse(Find(settings, "ProxyGroupBox").Enabled);
			((CheckBox)Find(settings, "UseProxy")).CheckState = CheckState.Checked;
			Assert.IsTrue(Find(settings, "ProxyGroupBox").Enabled);
			Find(settings, "Password").Text = "secret";
			// Surrounding spaces here and in UserId are trimmed on save, as the loaded values
			// show.
			Find(settings, "ProxyUri").Text = " http://127.0.0.1:8080/ ";
			Find(settings, "ProxyDomain").Text = "office";
			Find(settings, "ProxyUsername").Text = "proxyuser";
			Find(settings, "ProxyPassword").Text = "proxypass";
			((CheckBox)Find(settings, "HideIcon")).Checked = true;
			Find(settings, "UserId").Text = " player@example.com ";
			// An empty browser is stored as "Default".
			Find(settings, "Browser").Text = "";
			((Button)Find(settings, "SaveButton")).PerformClick();
			Assert.IsTrue(settings.ProfileSaved);

			Profile loaded = Profile.Load();
			Assert.AreEqual("player@example.com", loaded.CalletixUserId);
			Assert.AreEqual("secret", loaded.CalletixPassword);
			Assert.AreEqual("Default", loaded.Browser);
			Assert.IsTrue(loaded.UseProxy);
			Assert.AreEqual("http://127.0.0.1:8080/", loaded.ProxyUri);
			Assert.AreEqual("office", loaded.ProxyDomain);
			Assert.AreEqual("proxyuser", loaded.ProxyUsername);
			Assert.AreEqual("proxypass", loaded.ProxyPassword);
			Assert.IsTrue(loaded.HideIcon);
			Assert.IsFalse(loaded.AllowOthers);
		}

		[Test]
		public void ABrowserNotInTheListIsKeptAndOpensTheHelpPages()
		{
			string opened;
			string browser = RecordingBrowser(out opened);
			SaveInSettings(new Profile(), "player@example.com", browser, false);

			Settings settings = new Settings();
			// The app is constructed so that the static SydaTorApp.UserProfile holds the loaded
			// profile.
			new SydaTorApp(Profile.Load());
			settings.SetProfile(SydaTorApp.UserProfile);
			settings.Show();
			ComboBox box = (ComboBox)Find(settings, "Browser");
			// A saved path that is not a listed browser is put first in the list and selected.
			Assert.AreEqual(browser, box.Items[0]);
			Assert.AreEqual(browser, box.Text);
			// The private link handler is called through reflection with null sender and args; it
			// launches the recording browser.
			typeof(Settings).GetMethod("ProxyHelpLabel_LinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(settings, new object[] {null, null});
			Assert.AreEqual("http://ZalviVio.com/Downloads/ProxyHelp\n", Opened(opened));
		}

		[Test]
		public void AllowOthersSharesTheProfileUntilItIsCleared()
		{
			SaveInSettings(new Profile(), "shared@example.com", "Firefox", true);
			// With the user copy gone, Load still finds the profile that AllowOthers wrote to
			// LocalMachine.
			Registry.CurrentUser.DeleteSubKey(KeyName);
			Profile other = Profile.Load();
			Assert.AreEqual("shared@example.com", other.CalletixUserId);
			Assert.AreEqual("Firefox", other.Browser);

			// Saving with AllowOthers off removes the LocalMachine copy but keeps the profile for
			// this user.
			SaveInSettings(other, "shared@example.com", "Firefox", false);
			Assert.IsNull(Registry.LocalMachine.OpenSubKey(KeyName));
			Assert.AreEqual("shared@example.com", Profile.Load().CalletixUserId);
		}

		[Test]
		public void AboutShowsTheVersionAndCloses()
		{
			About about = new About();
			about.Show();
			Assert.AreEqual("My Turns Notifier, v1.0.0.0", about.Controls["label2"].Text);
			Assert.IsNotNull(((PictureBox)about.Controls["AboutIcon"]).Image);
			((Button)about.Controls["CloseButton"]).PerformClick();
			// The close button disposes the form.
			Assert.IsTrue(about.IsDisposed);
		}

		internal static bool PumpUntil(Func<bool> done, int seconds = 5)
		{
			// done is checked before each pump, and the loop stops at the deadline even if it
			// stays false.
			for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end && !done(); ) {
				Application.DoEvents();
				Thread.Sleep(20);
			}
			// One last check counts a condition that became true just as the deadline passed.
			return done();
		}

		[Test]
		public void MonitorRaisesOnActivityOnTheFirstPointerMoveAfterInactivity()
		{
			CalletixInactivityMonitor monitor = new CalletixInactivityMonitor();
			monitor.InactivityPeriod = TimeSpan.FromSeconds(1);
			int raised = 0;
			monitor.OnActivity += delegate {raised++;};
			DateTime before = monitor.LastActivity;
			// The first move only updates LastActivity; OnActivity stays at zero because the
			// monitor was not inactive.
			Cursor.Position = new System.Drawing.Point(10, 10);
			Assert.IsTrue(PumpUntil(delegate {return monitor.LastActivity > before;}));
			Assert.AreEqual(0, raised);

			// After one second without movement the monitor reports inactivity, and the next move
			// raises OnActivity exactly once.
			Assert.IsTrue(PumpUntil(delegate {return monitor.IsInactive;}));
			Cursor.Position = new System.Drawing.Point(200, 100);
			Assert.IsTrue(PumpUntil(delegate {return raised == 1;}));
			Assert.IsFalse(monitor.IsInactive);
		}
	}
}

/*
 * Keeps the user's settings as public fields and stores each one as a string value of the same
 * name under one registry key, read back by reflection. Load uses the current user's key if it
 * exists and otherwise the machine's key, not a per-field mix. Save always writes the user's key
 * and then writes or removes the machine's copy according to AllowOthers.
 */
using System;
using System.Reflection;
using Microsoft.Win32;

namespace SydaTor
{
	public class Profile
	{
		public string CalletixUserId = "";
		public string CalletixPassword = "";
		public string Browser = "Default";
		public bool UseProxy;
		public string ProxyUri = "";
		public string ProxyDomain = "";
		public string ProxyUsername = "";
		public string ProxyPassword = "";
		public bool HideIcon;
		public bool AllowOthers;

		private const string KeyName = @"Software\ZalviVio\SydaTor";

		// The user's own profile; else the one a user of this computer allowed to others; else a new one.
		public static Profile Load()
		{
			Profile profile = new Profile();
			RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName);
			if (key == null) {
				key = Registry.LocalMachine.OpenSubKey(KeyName);
			}
			if (key != null) {
				using (key) {
					foreach (FieldInfo field in typeof(Profile).GetFields()) {
						object value = key.GetValue(field.Name);
						if (value != null) {
							// Values are written as strings, so ChangeType turns "True" back into
							// a bool; a field with no value keeps its initializer.
							field.SetValue(profile, Convert.ChangeType(value, field.FieldType));
						}
					}
				}
			}
			return profile;
		}

		public void Save()
		{
			Write(Registry.CurrentUser);
			if (AllowOthers) {
				Write(Registry.LocalMachine);
			} else {
				// Passing false means no error when the machine key was never written.
				Registry.LocalMachine.DeleteSubKey(KeyName, false);
			}
		}

		private void Write(RegistryKey root)
		{
			using (RegistryKey key = root.CreateSubKey(KeyName)) {
				foreach (FieldInfo field in typeof(Profile).GetFields()) {
					key.SetValue(field.Name, field.GetValue(this).ToString());
				}
			}
		}
	}
}

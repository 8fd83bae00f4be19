/*
 * Measures how long it has been since the last mouse or keyboard input reported by a
 * UserActivityHook. Every hook event goes to NoteActivity, which refreshes LastActivity.
 * OnActivity is raised only for input that ends an idle span of at least InactivityPeriod.
 */
using System;
using System.Windows.Forms;

namespace SydaTor
{
	public class CalletixInactivityMonitor
	{

		public TimeSpan InactivityPeriod = TimeSpan.FromMinutes(5);
		public DateTime LastActivity = DateTime.Now;

		private UserActivityHook actHook;

		public CalletixInactivityMonitor()
		{
			actHook = new UserActivityHook();
			actHook.OnMouseActivity += new MouseEventHandler(MouseMoved);
			actHook.KeyDown += new KeyEventHandler(MyKeyDown);
			actHook.KeyPress += new KeyPressEventHandler(MyKeyPress);
			actHook.KeyUp += new KeyEventHandler(MyKeyUp);
		}

		/// <summary>
		/// The comparison includes the boundary, so with the default of 5 minutes, exactly 5:00
		/// since the last input counts as inactive.
		/// </summary>
		public bool IsInactive{get{return (DateTime.Now - LastActivity)>=InactivityPeriod;}}

		private void MouseMoved(object sender, MouseEventArgs e){NoteActivity(sender,e);}
		private void MyKeyDown(object sender, KeyEventArgs e){NoteActivity(sender,e);}
		private void MyKeyPress(object sender, KeyPressEventArgs e){NoteActivity(sender,e);}
		private void MyKeyUp(object sender, KeyEventArgs e){NoteActivity(sender,e);}
		private void NoteActivity(object sender, EventArgs e) {
			// This is read before LastActivity is overwritten, because afterwards IsInactive would
			// be false for any positive period.
			bool wasInactive = IsInactive;
			LastActivity = DateTime.Now;
			if (wasInactive && OnActivity != null) {
				OnActivity(sender,e);
			}
		}

		public event EventHandler OnActivity;
	}
}

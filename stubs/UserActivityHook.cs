// Stand-in for UserActivityHook, the Windows global mouse and keyboard hook, which this machine can't have.
// It raises OnMouseActivity when the pointer moves anywhere on the display (polled on a timer), and the
// key events for keys typed in this program's own windows (through an Application message filter).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SydaTor
{
	public class UserActivityHook : IMessageFilter
	{
		public event MouseEventHandler OnMouseActivity;
		public event KeyEventHandler KeyDown;
		public event KeyPressEventHandler KeyPress;
		public event KeyEventHandler KeyUp;

		private Timer poll = new Timer();
		private Point lastPosition = Control.MousePosition;

		public UserActivityHook()
		{
			poll.Interval = 200;
			poll.Tick += new EventHandler(Poll);
			poll.Start();
			Application.AddMessageFilter(this);
		}

		private void Poll(object sender, EventArgs e)
		{
			Point position = Control.MousePosition;
			if (position != lastPosition && OnMouseActivity != null) {
				OnMouseActivity(this, new MouseEventArgs(Control.MouseButtons, 0, position.X, position.Y, 0));
			}
			lastPosition = position;
		}

		public bool PreFilterMessage(ref Message m)
		{
			const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_CHAR = 0x102;
			if (m.Msg == WM_KEYDOWN && KeyDown != null) {
				KeyDown(this, new KeyEventArgs((Keys)m.WParam.ToInt64() | Control.ModifierKeys));
			} else if (m.Msg == WM_KEYUP && KeyUp != null) {
				KeyUp(this, new KeyEventArgs((Keys)m.WParam.ToInt64() | Control.ModifierKeys));
			} else if (m.Msg == WM_CHAR && KeyPress != null) {
				KeyPress(this, new KeyPressEventArgs((char)m.WParam.ToInt64()));
			}
			return false;
		}
	}
}

/*
 * Lets a user type the start of an item to select it in a ListBox. It hooks KeyPress, builds a
 * prefix from letters and digits typed within a second of each other, and selects the first item
 * that FindString matches.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace BelsaVan.Tools
{
	class ListBoxIncrementalSearch
	{
		const long TicksPerSecond = TimeSpan.TicksPerSecond;
		ListBox m_listBox;
		StringBuilder m_findString;
		long m_lastKeyPressTicks;

		public ListBoxIncrementalSearch(ListBox listBox)
		{
			m_listBox = listBox;
			m_findString = new StringBuilder();
			m_listBox.KeyPress += new KeyPressEventHandler(listBox_KeyPress);
		}

		private void listBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = true;

			long currentTicks = DateTime.Now.Ticks;

			// A gap longer than one second starts a new prefix: 'a' then 'b' typed quickly search
			// "ab", and a pause followed by 'c' searches "c".
			if (currentTicks - m_lastKeyPressTicks > TicksPerSecond)
			{
				m_findString.Remove(0, m_findString.Length);
			}
			m_lastKeyPressTicks = currentTicks;

			if (Char.IsLetterOrDigit(e.KeyChar))
			{
				m_findString.Append(e.KeyChar);
			}

			// Other keys add nothing, yet they still restart the timer and repeat the search for
			// the current prefix.
			int index = m_listBox.FindString(m_findString.ToString());

			if (index >= 0)
			{
				m_listBox.SelectedIndex = index;
			}
		}
	}
}

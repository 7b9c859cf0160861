/*
 * Base for setup tasks: holds a display description and raises DescriptionChanged whenever a
 * subclass replaces it through SetDescription. The constructor sets the description without
 * raising the event.
 */
using System;

namespace Agilent.BasebandStudio.IOConfig
{
	/// <summary>
	/// Summary description for IOConfigTask.
	/// </summary>
	public class IOConfigTask
	{
		private string m_description;

		public IOConfigTask ( string description )
		{
			m_description = description;
		}

		public string Description
		{
			get
			{
				return m_description;
			}
		}

		public event EventHandler DescriptionChanged;

		protected void OnDescriptionChanged ( EventArgs args )
		{
			if ( DescriptionChanged != null )
			{
				DescriptionChanged( this, args );
			}	
		}

		protected void SetDescription ( string description )
		{
			m_description = description;

			this.OnDescriptionChanged( new EventArgs() );
		}
	}
}

/*
 * Defines the kinds of setup task and the manager that keeps them current. Each task subclass
 * stores the card or configuration it concerns and rebuilds its description when that object's
 * name or description changes. IOConfigTaskManager builds the initial task set from the detected
 * cards and their configurations, then listens to each card's add, remove and validate events to
 * add or drop tasks. Its task lists report every Add and Remove, which the manager relays as
 * TaskAdded and TaskRemoved so a view can refresh. The count task lives outside the lists and goes
 * away only through NumDetectN5101AIsCorrect.
 */
using System;
using System.Collections;

namespace Agilent.BasebandStudio.IOConfig
{
	/// <summary>
	/// Summary description for IOConfigVerifyDetectedN5101ACountTask.
	/// </summary>
	public class IOConfigVerifyDetectedN5101ACountTask : IOConfigTask
	{
		private IOConfigTaskManager m_taskManager;
		private int m_detectedN5101AsCount = 0;

		/// <summary>
		/// The count is baked into the description at construction and never rebuilt. For example,
		/// 2 gives "This computer detected 2 N5101A(s). Verify this number of N5101A(s)."
		/// </summary>
		public IOConfigVerifyDetectedN5101ACountTask ( IOConfigTaskManager taskManager, int detectedN5101AsCount ) : base( "This computer detected " + detectedN5101AsCount + " N5101A(s). Verify this number of N5101A(s)." )
		{
			this.m_taskManager = taskManager;
			this.m_detectedN5101AsCount = detectedN5101AsCount;
		}

		public IOConfigTaskManager TaskManager
		{
			get
			{
				return this.m_taskManager;
			}
		}

		public int DetectedN5101AsCount
		{
			get
			{
				return this.m_detectedN5101AsCount;
			}
		}
	}

	/// <summary>
	/// Summary description for IOConfigCreateInitialN5101AConfigTask.
	/// </summary>
	public class IOConfigCreateInitialN5101AConfigTask : IOConfigTask
	{
		private IOConfigN5101A m_n5101A;

		public IOConfigCreateInitialN5101AConfigTask ( IOConfigN5101A n5101A ) : base( "Create initial configuration for N5101A named: " + n5101A.Name )
		{
			this.m_n5101A = n5101A;

			// Keeps the description in step with the card's name. The handler rebuilds the whole
			// text and raises DescriptionChanged.
			this.m_n5101A.NameChanged += new EventHandler( this.HandleN5101A_NameChanged );
		}

		public IOConfigN5101A N5101A
		{
			get
			{
				return this.m_n5101A;
			}
		}

		public void HandleN5101A_NameChanged ( object sender, EventArgs args )
		{
			this.SetDescription( "Create initial configuration for N5101A named: " + this.m_n5101A.Name );
		}
	}

	public class IOConfigTroubleshootN5101AConfigTask : IOConfigTask
	{
		private IOConfigN5101AConfig m_config;

		public IOConfigTroubleshootN5101AConfigTask ( IOConfigN5101AConfig config ) : base( "Troubleshoot Configuration {" + config.Description + "}." )
		{
			this.m_config = config;

			// Same pattern as the create task, except it follows the configuration's
			// DescriptionChanged instead of a name.
			this.m_config.DescriptionChanged += new EventHandler( this.HandleN5101AConfig_DescriptionChanged );
		}

		public IOConfigN5101AConfig Config
		{
			get
			{
				return this.m_config;
			}
		}

		public void HandleN5101AConfig_DescriptionChanged ( object sender, EventArgs args )
		{
			this.SetDescription( "Troubleshoot Configuration {" + this.m_config.Description + "}." );
		}
	}

	public class IOConfigVerifyN5101AConfigTask : IOConfigTask
	{
		private IOConfigN5101AConfig m_config;

		public IOConfigVerifyN5101AConfigTask ( IOConfigN5101AConfig config ) : base( "Verify Configuration {" + config.Description + "}." )
		{
			this.m_config = config;

			this.m_config.DescriptionChanged += new EventHandler( this.HandleN5101AConfig_DescriptionChanged );
		}

		public IOConfigN5101AConfig Config
		{
			get
			{
				return this.m_config;
			}
		}

		public void HandleN5101AConfig_DescriptionChanged ( object sender, EventArgs args )
		{
			this.SetDescription( "Verify Configuration {" + this.m_config.Description + "}." );
		}
	}

	/// <summary>
	/// Thin wrapper over ArrayList that raises Added or Removed after every Add or Remove.
	/// Enumerators come straight from the ArrayList, so changing the list while a foreach runs over
	/// it throws InvalidOperationException.
	/// </summary>
	public class IOConfigTaskList : IEnumerable
	{
		private ArrayList m_arrayList;

		public IOConfigTaskList ()
		{
			this.m_arrayList = new ArrayList();
		}

		public IOConfigTask this[int index]
		{
			get
			{
				return( (IOConfigTask) this.m_arrayList[index] );
			}
		}

		public int Count
		{
			get
			{
				return this.m_arrayList.Count;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return this.m_arrayList.GetEnumerator();
		}

		public void Add( IOConfigTask task )
		{
			this.m_arrayList.Add( task );

			this.OnAdded( new EventArgs() );
		}

		public bool Contains ( IOConfigTask task )
		{
			return this.m_arrayList.Contains ( task );
		}

		/// <summary>
		/// ArrayList.Remove does nothing for a task that is not in the list, yet Removed is still
		/// raised.
		/// </summary>
		public void Remove ( IOConfigTask task )
		{
			this.m_arrayList.Remove( task );

			this.OnRemoved( new EventArgs() );
		}

		public event EventHandler Added;
		public event EventHandler Removed;

		protected void OnAdded ( EventArgs e )
		{
			if ( Added != null )
			{
				Added( this, e );
			}
		}

		protected void OnRemoved ( EventArgs e )
		{
			if ( Removed != null )
			{
				Removed( this, e );
			}
		}
	}

	/// <summary>
	/// Summary description for IOConfigTaskManager.
	/// </summary>
	public class IOConfigTaskManager
	{
		private IOConfigVerifyDetectedN5101ACountTask _VerifyDetectedN5101ACountTask = null;
		private IOConfigTaskList _CreateInitialN5101AConfigTaskList = null;
		private IOConfigTaskList _TroubleshootN5101AConfigTaskList = null;
		private IOConfigTaskList _VerifyN5101AConfigTaskList = null;

		/// <summary>
		/// Builds the initial tasks. A card with no configurations gets a create task. Each
		/// configuration that last failed validation gets a troubleshoot task, each untested one
		/// gets a verify task, and passed ones get nothing. Example: one card with Failed, Untested
		/// and Passed configurations yields one troubleshoot task and one verify task.
		/// </summary>
		public IOConfigTaskManager ( IOConfigN5101A[] detectedN5101As )
		{			
			this._CreateInitialN5101AConfigTaskList = new IOConfigTaskList();
			this._TroubleshootN5101AConfigTaskList = new IOConfigTaskList();
			this._VerifyN5101AConfigTaskList = new IOConfigTaskList();

			this._VerifyDetectedN5101ACountTask = new IOConfigVerifyDetectedN5101ACountTask( this, detectedN5101As.Length );

			IOConfigN5101AConfigList n5101AConfigList;

			foreach ( IOConfigN5101A n5101A in detectedN5101As )
			{
				n5101AConfigList = n5101A.ConfigManager.N5101AConfigList;
				
				if ( n5101AConfigList.Count == 0 )
				{
					this.CreateCreateInitialConfigTask ( n5101A );
				}

				// Each element is cast to IOConfigN5101ASourceConfig, so every configuration in
				// the list must be of that type.
				foreach ( IOConfigN5101ASourceConfig config in n5101AConfigList )
				{
					switch( config.LastValidationAttemptSuccessful )
					{
						case ( IOConfigTestStatus.Failed ):
						{
							this.CreateTroubleshootN5101AConfigTask( config );
						
							break;
						}

						case ( IOConfigTestStatus.Untested ):
						{
							this.CreateVerifyN5101AConfigTask( config );

							break;
						}
					}
				}
			}	

			// Card events are hooked only after the initial tasks are built, so construction
			// itself cannot trigger these handlers.
			foreach ( IOConfigN5101A n5101A in detectedN5101As )
			{
				n5101A.ConfigAdded += new IOConfigN5101AConfigAddedOrRemovedEventHandler( this.HandleConfigAdded );
				n5101A.ConfigRemoved += new IOConfigN5101AConfigAddedOrRemovedEventHandler( this.HandleConfigRemoved );
				n5101A.ConfigValidated += new IOConfigN5101AConfigValidatedEventHandler( this.HandleConfigValidated );
			}

			// List events are hooked last, so tasks added during construction raise no TaskAdded.
			// Subscribers learn of those tasks only by reading the lists or AllTaskList.
			this._CreateInitialN5101AConfigTaskList.Added += new EventHandler( this.HandleTaskAdded );
			this._CreateInitialN5101AConfigTaskList.Removed += new EventHandler( this.HandleTaskRemoved );
			this._TroubleshootN5101AConfigTaskList.Added += new EventHandler( this.HandleTaskAdded );
			this._TroubleshootN5101AConfigTaskList.Removed += new EventHandler( this.HandleTaskRemoved );
			this._VerifyN5101AConfigTaskList.Added += new EventHandler( this.HandleTaskAdded );
			this._VerifyN5101AConfigTaskList.Removed += new EventHandler( this.HandleTaskRemoved );
		}

		/// <summary>
		/// Counts the count task if it still exists, plus all three lists. Example: count task
		/// present, one create, no troubleshoot and two verify tasks gives 4. Always agrees with
		/// AllTaskList.Count.
		/// </summary>
		public int AllTaskListCount
		{
			get
			{
				int rtnValue = 0;

				if ( this.VerifyDetectedN5101ACountTask != null )
				{
					rtnValue += 1;
				}

				rtnValue += this.CreateInitialN5101AConfigTaskList.Count;

				rtnValue += this.TroubleshootN5101AConfigTaskList.Count;

				rtnValue += this.VerifyN5101AConfigTaskList.Count;

				return rtnValue;
			}
		}

		/// <summary>
		/// Builds a fresh snapshot on each call, in the order count task, create, troubleshoot,
		/// verify. The copy has no subscribers, and changing it does not touch the manager's lists.
		/// </summary>
		public IOConfigTaskList AllTaskList
		{
			get
			{
				IOConfigTaskList rtnValue = new IOConfigTaskList();

				if ( this.VerifyDetectedN5101ACountTask != null )
				{
					rtnValue.Add( this.VerifyDetectedN5101ACountTask );
				}

				foreach( IOConfigTask task in this.CreateInitialN5101AConfigTaskList )
				{
					rtnValue.Add( task );
				}

				foreach( IOConfigTask task in this.TroubleshootN5101AConfigTaskList )
				{
					rtnValue.Add( task );
				}

				foreach( IOConfigTask task in this.VerifyN5101AConfigTaskList )
				{
					rtnValue.Add( task );
				}

				return rtnValue;
			}
		}

		/// <summary>
		/// The count task is not in any list, so TaskRemoved is raised here directly. A second call
		/// raises it again even though nothing is removed.
		/// </summary>
		public void NumDetectN5101AIsCorrect ()
		{
			this._VerifyDetectedN5101ACountTask = null;

			this.OnTaskRemoved( new EventArgs() );
		}

		/// <summary>
		/// Relies on the card's configuration list already including the new configuration: a count
		/// of 1 means this is its first, so the card's create task is dropped. Only a Failed
		/// configuration gets a task here.
		/// </summary>
		public void HandleConfigAdded ( object sender, IOConfigN5101AConfigAddedOrRemovedArgs args )
		{
			IOConfigN5101AConfig config = args.Config;
			IOConfigN5101A n5101A = config.N5101A;
			IOConfigN5101AConfigList list = n5101A.ConfigManager.N5101AConfigList;

			if ( config.LastValidationAttemptSuccessful == IOConfigTestStatus.Failed )
			{
				this.CreateTroubleshootN5101AConfigTask( config );
			}

			if ( list.Count == 1 )
			{
				this.RemoveCreateInitialConfigTask( n5101A );
			}			
		}

		/// <summary>
		/// Drops every task for the configuration. If the card then has no configurations left, a
		/// create task is added again, which requires the card's list to be updated before this
		/// event is raised.
		/// </summary>
		public void HandleConfigRemoved ( object sender, IOConfigN5101AConfigAddedOrRemovedArgs args )
		{
			IOConfigN5101AConfig config = args.Config;

			this.RemoveTroubleshootN5101AConfigTask( config );

			this.RemoveVerifyN5101AConfigTask( config );

			IOConfigN5101A n5101A = config.N5101A;
			IOConfigN5101AConfigList list = n5101A.ConfigManager.N5101AConfigList;

			if ( list.Count == 0 )
			{				
				IOConfigCreateInitialN5101AConfigTask createInitialTask = new IOConfigCreateInitialN5101AConfigTask( n5101A );

				this.CreateInitialN5101AConfigTaskList.Add( createInitialTask );
			}
		}
		
		/// <summary>
		/// The verify task is removed in every case. A pass also clears troubleshoot tasks, while a
		/// failure adds one only if none exists, so repeated failures leave a single troubleshoot
		/// task.
		/// </summary>
		public void HandleConfigValidated ( object sender, IOConfigN5101AConfigValidatedEventArgs args )
		{
			IOConfigN5101AConfig config = args.Config;

			this.RemoveVerifyN5101AConfigTask( config );

			//they passed, so remove for either case of pass/fail
			if ( args.Passed )
			{
				this.RemoveTroubleshootN5101AConfigTask( config );
			}
			//they failed, don't remove, just re-add if doesn't exist
			else
			{	
				if ( !this.ContainsTroubleshootN5101AConfigTaskFor( config ) )
				{
					this.CreateTroubleshootN5101AConfigTask( config );
				}
			}
		}

		/// <summary>
		/// Shared by all three lists. A fresh EventArgs with the manager as sender is passed on, so
		/// subscribers cannot tell which list changed.
		/// </summary>
		public void HandleTaskAdded ( object sender, EventArgs args )
		{
			this.OnTaskAdded( new EventArgs() );
		}

		public void HandleTaskRemoved ( object sender, EventArgs args )
		{
			this.OnTaskRemoved( new EventArgs() );
		}

		public event EventHandler TaskAdded;
		public event EventHandler TaskRemoved;

		protected void OnTaskAdded ( EventArgs args )
		{
			if ( this.TaskAdded != null )
			{
				this.TaskAdded( this, args );
			}
		}

		protected void OnTaskRemoved ( EventArgs args )
		{
			if ( this.TaskRemoved != null )
			{
				this.TaskRemoved( this, args );
			}
		}

		public IOConfigVerifyDetectedN5101ACountTask VerifyDetectedN5101ACountTask
		{
			get
			{
				return this._VerifyDetectedN5101ACountTask;
			}
		}

		public IOConfigTaskList CreateInitialN5101AConfigTaskList
		{
			get
			{
				return this._CreateInitialN5101AConfigTaskList;
			}
		}

		public IOConfigTaskList TroubleshootN5101AConfigTaskList
		{
			get
			{
				return this._TroubleshootN5101AConfigTaskList;
			}
		}

		public IOConfigTaskList VerifyN5101AConfigTaskList
		{
			get
			{
				return this._VerifyN5101AConfigTaskList;
			}
		}

		private void CreateCreateInitialConfigTask ( IOConfigN5101A n5101A )
		{
			IOConfigCreateInitialN5101AConfigTask task= new IOConfigCreateInitialN5101AConfigTask ( n5101A );

			this.CreateInitialN5101AConfigTaskList.Add( task );
		}

		/// <summary>
		/// Matches by address rather than by object, so any create task for a card at the same
		/// address is dropped. Matches are gathered first and removed afterwards, because removing
		/// inside the foreach would invalidate the list's enumerator. Each removal raises
		/// TaskRemoved once.
		/// </summary>
		private void RemoveCreateInitialConfigTask ( IOConfigN5101A n5101A )
		{
			//Create list to store old create tasks
			ArrayList taskToBeRemoved_List = new ArrayList();

			//Add old create tasks to removal list
			foreach( IOConfigCreateInitialN5101AConfigTask task in this.CreateInitialN5101AConfigTaskList )
			{
				if ( n5101A.Address.Equals( task.N5101A.Address ) )
				{
					taskToBeRemoved_List.Add( task );
				}
			}

			//Remove the old tasks
			foreach( IOConfigCreateInitialN5101AConfigTask task in taskToBeRemoved_List )
			{
				this.CreateInitialN5101AConfigTaskList.Remove( task );
			}
		}

		private void CreateTroubleshootN5101AConfigTask ( IOConfigN5101AConfig config )
		{
			this.TroubleshootN5101AConfigTaskList.Add ( new IOConfigTroubleshootN5101AConfigTask ( config ) );
		}

		private void CreateVerifyN5101AConfigTask ( IOConfigN5101AConfig config )
		{
			this.VerifyN5101AConfigTaskList.Add ( new IOConfigVerifyN5101AConfigTask ( config ) );
		}

		/// <summary>
		/// Same two-pass removal, matching tasks through Config.Equals.
		/// </summary>
		private void RemoveTroubleshootN5101AConfigTask ( IOConfigN5101AConfig config )
		{
			//Create list to store old taskList
			ArrayList taskToBeRemoved_List = new ArrayList();

			//Add old taskList to removal list
			foreach( IOConfigTroubleshootN5101AConfigTask task in this.TroubleshootN5101AConfigTaskList )
			{
				if ( task.Config.Equals( config ) )
				{
					taskToBeRemoved_List.Add( task );
				}
			}

			//Remove the old tasks
			foreach( IOConfigTroubleshootN5101AConfigTask task in taskToBeRemoved_List )
			{
				this.TroubleshootN5101AConfigTaskList.Remove( task );
			}
		}

		/// <summary>
		/// Stops at the first task whose configuration equals the given one.
		/// </summary>
		private bool ContainsTroubleshootN5101AConfigTaskFor ( IOConfigN5101AConfig config )
		{
			foreach( IOConfigTroubleshootN5101AConfigTask task in this.TroubleshootN5101AConfigTaskList )
			{
				if ( task.Config.Equals( config ) )
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Same two-pass removal, applied to verify tasks.
		/// </summary>
		private void RemoveVerifyN5101AConfigTask ( IOConfigN5101AConfig config )
		{
			//Create list to store old taskList
			ArrayList taskToBeRemoved_List = new ArrayList();

			//Add old taskList to removal list
			foreach( IOConfigVerifyN5101AConfigTask task in this.VerifyN5101AConfigTaskList )
			{
				if ( task.Config.Equals( config ) )
				{
					taskToBeRemoved_List.Add( task );
				}
			}

			//Remove the old tasks
			foreach( IOConfigVerifyN5101AConfigTask task in taskToBeRemoved_List )
			{
				this.VerifyN5101AConfigTaskList.Remove( task );
			}
		}
	}
}

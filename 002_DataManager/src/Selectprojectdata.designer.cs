#pragma warning disable 1591
// The DataContext and the entities that SelectUser.designer.cs and Project.cs refer to, written in
// the same LINQ to SQL attribute-mapped form, with the members that StateDataManager uses.

namespace DataManager
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.ComponentModel;
	using System;
	
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="Selectprojectdata")]
	public partial class Selectprojectdata : System.Data.Linq.DataContext
	{
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
		public Selectprojectdata(string connection) : 
				base(connection, mappingSource)
		{
		}
		
		public System.Data.Linq.Table<Project> Projects
		{
			get
			{
				return this.GetTable<Project>();
			}
		}
		
		public System.Data.Linq.Table<SelectUser> SelectUsers
		{
			get
			{
				return this.GetTable<SelectUser>();
			}
		}
		
		public System.Data.Linq.Table<CustomFamily> CustomFamilies
		{
			get
			{
				return this.GetTable<CustomFamily>();
			}
		}
		
		public System.Data.Linq.Table<CustomTable> CustomTables
		{
			get
			{
				return this.GetTable<CustomTable>();
			}
		}
		
		public System.Data.Linq.Table<CustomLoad> CustomLoads
		{
			get
			{
				return this.GetTable<CustomLoad>();
			}
		}
		
		public System.Data.Linq.Table<ChangeLog> ChangeLogs
		{
			get
			{
				return this.GetTable<ChangeLog>();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CustomFamilies")]
	public partial class CustomFamily : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private System.Guid _ID;
		
		private System.Guid _UserId;
		
		private string _Name;
		
		private string _BaseModelIndexes;
		
		private EntityRef<SelectUser> _SelectUser;
		
		public CustomFamily()
		{
			this._SelectUser = default(EntityRef<SelectUser>);
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ID", DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid ID
		{
			get
			{
				return this._ID;
			}
			set
			{
				if ((this._ID != value))
				{
					this.SendPropertyChanging();
					this._ID = value;
					this.SendPropertyChanged("ID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserId", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid UserId
		{
			get
			{
				return this._UserId;
			}
			set
			{
				if ((this._UserId != value))
				{
					if (this._SelectUser.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UserId = value;
					this.SendPropertyChanged("UserId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(250) NOT NULL", CanBeNull=false)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BaseModelIndexes", DbType="NVarChar(MAX) NOT NULL", CanBeNull=false)]
		public string BaseModelIndexes
		{
			get
			{
				return this._BaseModelIndexes;
			}
			set
			{
				if ((this._BaseModelIndexes != value))
				{
					this.SendPropertyChanging();
					this._BaseModelIndexes = value;
					this.SendPropertyChanged("BaseModelIndexes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_CustomFamilies_SelectUser", Storage="_SelectUser", ThisKey="UserId", OtherKey="Id", IsForeignKey=true)]
		public SelectUser SelectUser
		{
			get
			{
				return this._SelectUser.Entity;
			}
			set
			{
				SelectUser previousValue = this._SelectUser.Entity;
				if (((previousValue != value) 
							|| (this._SelectUser.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SelectUser.Entity = null;
						previousValue.CustomFamilies.Remove(this);
					}
					this._SelectUser.Entity = value;
					if ((value != null))
					{
						value.CustomFamilies.Add(this);
						this._UserId = value.Id;
					}
					else
					{
						this._UserId = default(System.Guid);
					}
					this.SendPropertyChanged("SelectUser");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CustomLoads")]
	public partial class CustomLoad : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private System.Guid _ID;
		
		private System.Guid _UserId;
		
		private string _Location;
		
		private string _DayLoads;
		
		private string _NightLoadPercentages;
		
		private EntityRef<SelectUser> _SelectUser;
		
		public CustomLoad()
		{
			this._SelectUser = default(EntityRef<SelectUser>);
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ID", DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid ID
		{
			get
			{
				return this._ID;
			}
			set
			{
				if ((this._ID != value))
				{
					this.SendPropertyChanging();
					this._ID = value;
					this.SendPropertyChanged("ID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserId", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid UserId
		{
			get
			{
				return this._UserId;
			}
			set
			{
				if ((this._UserId != value))
				{
					if (this._SelectUser.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UserId = value;
					this.SendPropertyChanged("UserId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Location", DbType="NVarChar(250) NOT NULL", CanBeNull=false)]
		public string Location
		{
			get
			{
				return this._Location;
			}
			set
			{
				if ((this._Location != value))
				{
					this.SendPropertyChanging();
					this._Location = value;
					this.SendPropertyChanged("Location");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DayLoads", DbType="NVarChar(MAX) NOT NULL", CanBeNull=false)]
		public string DayLoads
		{
			get
			{
				return this._DayLoads;
			}
			set
			{
				if ((this._DayLoads != value))
				{
					this.SendPropertyChanging();
					this._DayLoads = value;
					this.SendPropertyChanged("DayLoads");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NightLoadPercentages", DbType="NVarChar(MAX) NOT NULL", CanBeNull=false)]
		public string NightLoadPercentages
		{
			get
			{
				return this._NightLoadPercentages;
			}
			set
			{
				if ((this._NightLoadPercentages != value))
				{
					this.SendPropertyChanging();
					this._NightLoadPercentages = value;
					this.SendPropertyChanged("NightLoadPercentages");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_CustomLoads_SelectUser", Storage="_SelectUser", ThisKey="UserId", OtherKey="Id", IsForeignKey=true)]
		public SelectUser SelectUser
		{
			get
			{
				return this._SelectUser.Entity;
			}
			set
			{
				SelectUser previousValue = this._SelectUser.Entity;
				if (((previousValue != value) 
							|| (this._SelectUser.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SelectUser.Entity = null;
						previousValue.CustomLoads.Remove(this);
					}
					this._SelectUser.Entity = value;
					if ((value != null))
					{
						value.CustomLoads.Add(this);
						this._UserId = value.Id;
					}
					else
					{
						this._UserId = default(System.Guid);
					}
					this.SendPropertyChanged("SelectUser");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CustomTables")]
	public partial class CustomTable : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private System.Guid _ID;
		
		private System.Guid _UserId;
		
		private string _Name;
		
		private int _Units;
		
		private bool _IsCondensingUnitTable;
		
		private bool _IsCustom;
		
		private int _CustomColumnCount;
		
		private int _CustomRowCount;
		
		private double _ColumnStart;
		
		private double _ColumnIncrement;
		
		private double _ColumnEnd;
		
		private double _RowStart;
		
		private double _RowIncrement;
		
		private double _RowEnd;
		
		private string _ColumnHeaders;
		
		private string _RowHeaders;
		
		private EntityRef<SelectUser> _SelectUser;
		
		public CustomTable()
		{
			this._SelectUser = default(EntityRef<SelectUser>);
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ID", DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid ID
		{
			get
			{
				return this._ID;
			}
			set
			{
				if ((this._ID != value))
				{
					this.SendPropertyChanging();
					this._ID = value;
					this.SendPropertyChanged("ID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserId", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid UserId
		{
			get
			{
				return this._UserId;
			}
			set
			{
				if ((this._UserId != value))
				{
					if (this._SelectUser.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UserId = value;
					this.SendPropertyChanged("UserId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(250) NOT NULL", CanBeNull=false)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Units", DbType="Int NOT NULL")]
		public int Units
		{
			get
			{
				return this._Units;
			}
			set
			{
				if ((this._Units != value))
				{
					this.SendPropertyChanging();
					this._Units = value;
					this.SendPropertyChanged("Units");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsCondensingUnitTable", DbType="Bit NOT NULL")]
		public bool IsCondensingUnitTable
		{
			get
			{
				return this._IsCondensingUnitTable;
			}
			set
			{
				if ((this._IsCondensingUnitTable != value))
				{
					this.SendPropertyChanging();
					this._IsCondensingUnitTable = value;
					this.SendPropertyChanged("IsCondensingUnitTable");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsCustom", DbType="Bit NOT NULL")]
		public bool IsCustom
		{
			get
			{
				return this._IsCustom;
			}
			set
			{
				if ((this._IsCustom != value))
				{
					this.SendPropertyChanging();
					this._IsCustom = value;
					this.SendPropertyChanged("IsCustom");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomColumnCount", DbType="Int NOT NULL")]
		public int CustomColumnCount
		{
			get
			{
				return this._CustomColumnCount;
			}
			set
			{
				if ((this._CustomColumnCount != value))
				{
					this.SendPropertyChanging();
					this._CustomColumnCount = value;
					this.SendPropertyChanged("CustomColumnCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomRowCount", DbType="Int NOT NULL")]
		public int CustomRowCount
		{
			get
			{
				return this._CustomRowCount;
			}
			set
			{
				if ((this._CustomRowCount != value))
				{
					this.SendPropertyChanging();
					this._CustomRowCount = value;
					this.SendPropertyChanged("CustomRowCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ColumnStart", DbType="Float NOT NULL")]
		public double ColumnStart
		{
			get
			{
				return this._ColumnStart;
			}
			set
			{
				if ((this._ColumnStart != value))
				{
					this.SendPropertyChanging();
					this._ColumnStart = value;
					this.SendPropertyChanged("ColumnStart");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ColumnIncrement", DbType="Float NOT NULL")]
		public double ColumnIncrement
		{
			get
			{
				return this._ColumnIncrement;
			}
			set
			{
				if ((this._ColumnIncrement != value))
				{
					this.SendPropertyChanging();
					this._ColumnIncrement = value;
					this.SendPropertyChanged("ColumnIncrement");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ColumnEnd", DbType="Float NOT NULL")]
		public double ColumnEnd
		{
			get
			{
				return this._ColumnEnd;
			}
			set
			{
				if ((this._ColumnEnd != value))
				{
					this.SendPropertyChanging();
					this._ColumnEnd = value;
					this.SendPropertyChanged("ColumnEnd");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RowStart", DbType="Float NOT NULL")]
		public double RowStart
		{
			get
			{
				return this._RowStart;
			}
			set
			{
				if ((this._RowStart != value))
				{
					this.SendPropertyChanging();
					this._RowStart = value;
					this.SendPropertyChanged("RowStart");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RowIncrement", DbType="Float NOT NULL")]
		public double RowIncrement
		{
			get
			{
				return this._RowIncrement;
			}
			set
			{
				if ((this._RowIncrement != value))
				{
					this.SendPropertyChanging();
					this._RowIncrement = value;
					this.SendPropertyChanged("RowIncrement");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RowEnd", DbType="Float NOT NULL")]
		public double RowEnd
		{
			get
			{
				return this._RowEnd;
			}
			set
			{
				if ((this._RowEnd != value))
				{
					this.SendPropertyChanging();
					this._RowEnd = value;
					this.SendPropertyChanged("RowEnd");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ColumnHeaders", DbType="NVarChar(MAX) NOT NULL", CanBeNull=false)]
		public string ColumnHeaders
		{
			get
			{
				return this._ColumnHeaders;
			}
			set
			{
				if ((this._ColumnHeaders != value))
				{
					this.SendPropertyChanging();
					this._ColumnHeaders = value;
					this.SendPropertyChanged("ColumnHeaders");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RowHeaders", DbType="NVarChar(MAX) NOT NULL", CanBeNull=false)]
		public string RowHeaders
		{
			get
			{
				return this._RowHeaders;
			}
			set
			{
				if ((this._RowHeaders != value))
				{
					this.SendPropertyChanging();
					this._RowHeaders = value;
					this.SendPropertyChanged("RowHeaders");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_CustomTables_SelectUser", Storage="_SelectUser", ThisKey="UserId", OtherKey="Id", IsForeignKey=true)]
		public SelectUser SelectUser
		{
			get
			{
				return this._SelectUser.Entity;
			}
			set
			{
				SelectUser previousValue = this._SelectUser.Entity;
				if (((previousValue != value) 
							|| (this._SelectUser.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SelectUser.Entity = null;
						previousValue.CustomTables.Remove(this);
					}
					this._SelectUser.Entity = value;
					if ((value != null))
					{
						value.CustomTables.Add(this);
						this._UserId = value.Id;
					}
					else
					{
						this._UserId = default(System.Guid);
					}
					this.SendPropertyChanged("SelectUser");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ChangeLog")]
	public partial class ChangeLog
	{
		private int _ChangeScript;
		
		public ChangeLog()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ChangeScript", DbType="Int NOT NULL")]
		public int ChangeScript
		{
			get
			{
				return this._ChangeScript;
			}
			set
			{
				if ((this._ChangeScript != value))
				{
					this._ChangeScript = value;
				}
			}
		}
	}
}
#pragma warning restore 1591

#pragma warning disable 1591

namespace DataManager
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SelectUser")]
	public partial class SelectUser : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private System.Guid _Id;
		
		private System.Nullable<System.Guid> _CurrentProjectId;
		
		private string _Language;
		
		private System.Guid _Person_id;
		
		private string _FirstName;
		
		private string _Surname;
		
		private string _Company;
		
		private string _AddressLine1;
		
		private string _AddressLine2;
		
		private string _AddressLine3;
		
		private string _Postcode;
		
		private string _Country;
		
		private string _PhoneNumber;
		
		private string _EmailAddress;
		
		private bool _IsFirstLogin;
		
		private string _ReportHtmlCache;
		
		private int _MeasurementUnits;
		
		private string _SelectedTableIds;
		
		private System.Nullable<System.Guid> _PatchServiceToken;
		
		private System.Nullable<System.DateTime> _PatchServiceTokenExpiryDate;
		
		private bool _IsAnonymous;
		
		private bool _AcceptedTerms;
		
		private EntitySet<CustomFamily> _CustomFamilies;
		
		private EntitySet<CustomLoad> _CustomLoads;
		
		private EntitySet<CustomTable> _CustomTables;
		
		private EntityRef<Project> _Project;
		
    #region Extensibility Method Definitions
    partial void OnCreated();
    #endregion
		
		partial void OnCreated()
		{
			this.Id = System.Guid.NewGuid();
		}
		
		public SelectUser()
		{
			this._CustomFamilies = new EntitySet<CustomFamily>(new Action<CustomFamily>(this.attach_CustomFamilies), new Action<CustomFamily>(this.detach_CustomFamilies));
			this._CustomLoads = new EntitySet<CustomLoad>(new Action<CustomLoad>(this.attach_CustomLoads), new Action<CustomLoad>(this.detach_CustomLoads));
			this._CustomTables = new EntitySet<CustomTable>(new Action<CustomTable>(this.attach_CustomTables), new Action<CustomTable>(this.detach_CustomTables));
			this._Project = default(EntityRef<Project>);
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="id", Storage="_Id", DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid Id
		{
			get
			{
				return this._Id;
				
			}
			set
			{
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="currentProjectId", Storage="_CurrentProjectId", DbType="UniqueIdentifier")]
		public System.Nullable<System.Guid> CurrentProjectId
		{
			get
			{
				return this._CurrentProjectId;
			}
			set
			{
				if ((this._CurrentProjectId != value))
				{
					this.SendPropertyChanging();
					this._CurrentProjectId = value;
					this.SendPropertyChanged("CurrentProjectId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Language", DbType="VarChar(50) NOT NULL", CanBeNull=false)]
		public string Language
		{
			get
			{
				return this._Language;
			}
			set
			{
				if ((this._Language != value))
				{
					this.SendPropertyChanging();
					this._Language = value;
					this.SendPropertyChanged("Language");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="person_id", Storage="_Person_id", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid Person_id
		{
			get
			{
				return this._Person_id;
			}
			set
			{
				if ((this._Person_id != value))
				{
					this.SendPropertyChanging();
					this._Person_id = value;
					this.SendPropertyChanged("Person_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FirstName", DbType="NVarChar(250)")]
		public string FirstName
		{
			get
			{
				return this._FirstName;
			}
			set
			{
				if ((this._FirstName != value))
				{
					this.SendPropertyChanging();
					this._FirstName = value;
					this.SendPropertyChanged("FirstName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Surname", DbType="NVarChar(150)")]
		public string Surname
		{
			get
			{
				return this._Surname;
			}
			set
			{
				if ((this._Surname != value))
				{
					this.SendPropertyChanging();
					this._Surname = value;
					this.SendPropertyChanged("Surname");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Company", DbType="NVarChar(250)")]
		public string Company
		{
			get
			{
				return this._Company;
			}
			set
			{
				if ((this._Company != value))
				{
					this.SendPropertyChanging();
					this._Company = value;
					this.SendPropertyChanged("Company");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressLine1", DbType="NVarChar(250)")]
		public string AddressLine1
		{
			get
			{
				return this._AddressLine1;
			}
			set
			{
				if ((this._AddressLine1 != value))
				{
					this.SendPropertyChanging();
					this._AddressLine1 = value;
					this.SendPropertyChanged("AddressLine1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressLine2", DbType="NVarChar(250)")]
		public string AddressLine2
		{
			get
			{
				return this._AddressLine2;
			}
			set
			{
				if ((this._AddressLine2 != value))
				{
					this.SendPropertyChanging();
					this._AddressLine2 = value;
					this.SendPropertyChanged("AddressLine2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressLine3", DbType="NVarChar(250)")]
		public string AddressLine3
		{
			get
			{
				return this._AddressLine3;
			}
			set
			{
				if ((this._AddressLine3 != value))
				{
					this.SendPropertyChanging();
					this._AddressLine3 = value;
					this.SendPropertyChanged("AddressLine3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Postcode", DbType="NVarChar(50)")]
		public string Postcode
		{
			get
			{
				return this._Postcode;
			}
			set
			{
				if ((this._Postcode != value))
				{
					this.SendPropertyChanging();
					this._Postcode = value;
					this.SendPropertyChanged("Postcode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Country", DbType="NVarChar(100)")]
		public string Country
		{
			get
			{
				return this._Country;
			}
			set
			{
				if ((this._Country != value))
				{
					this.SendPropertyChanging();
					this._Country = value;
					this.SendPropertyChanged("Country");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PhoneNumber", DbType="NVarChar(50)")]
		public string PhoneNumber
		{
			get
			{
				return this._PhoneNumber;
			}
			set
			{
				if ((this._PhoneNumber != value))
				{
					this.SendPropertyChanging();
					this._PhoneNumber = value;
					this.SendPropertyChanged("PhoneNumber");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailAddress", DbType="NVarChar(250) NOT NULL", CanBeNull=false)]
		public string EmailAddress
		{
			get
			{
				return this._EmailAddress;
			}
			set
			{
				if ((this._EmailAddress != value))
				{
					this.SendPropertyChanging();
					this._EmailAddress = value;
					this.SendPropertyChanged("EmailAddress");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsFirstLogin", DbType="Bit NOT NULL")]
		public bool IsFirstLogin
		{
			get
			{
				return this._IsFirstLogin;
			}
			set
			{
				if ((this._IsFirstLogin != value))
				{
					this.SendPropertyChanging();
					this._IsFirstLogin = value;
					this.SendPropertyChanged("IsFirstLogin");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="reportHtmlCache", Storage="_ReportHtmlCache", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ReportHtmlCache
		{
			get
			{
				return this._ReportHtmlCache;
			}
			set
			{
				if ((this._ReportHtmlCache != value))
				{
					this.SendPropertyChanging();
					this._ReportHtmlCache = value;
					this.SendPropertyChanged("ReportHtmlCache");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MeasurementUnits", DbType="Int NOT NULL")]
		public int MeasurementUnits
		{
			get
			{
				return this._MeasurementUnits;
			}
			set
			{
				if ((this._MeasurementUnits != value))
				{
					this.SendPropertyChanging();
					this._MeasurementUnits = value;
					this.SendPropertyChanged("MeasurementUnits");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelectedTableIds", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SelectedTableIds
		{
			get
			{
				return this._SelectedTableIds;
			}
			set
			{
				if ((this._SelectedTableIds != value))
				{
					this.SendPropertyChanging();
					this._SelectedTableIds = value;
					this.SendPropertyChanged("SelectedTableIds");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PatchServiceToken", DbType="UniqueIdentifier")]
		public System.Nullable<System.Guid> PatchServiceToken
		{
			get
			{
				return this._PatchServiceToken;
			}
			set
			{
				if ((this._PatchServiceToken != value))
				{
					this.SendPropertyChanging();
					this._PatchServiceToken = value;
					this.SendPropertyChanged("PatchServiceToken");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PatchServiceTokenExpiryDate", DbType="DateTime")]
		public System.Nullable<System.DateTime> PatchServiceTokenExpiryDate
		{
			get
			{
				return this._PatchServiceTokenExpiryDate;
			}
			set
			{
				if ((this._PatchServiceTokenExpiryDate != value))
				{
					this.SendPropertyChanging();
					this._PatchServiceTokenExpiryDate = value;
					this.SendPropertyChanged("PatchServiceTokenExpiryDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsAnonymous", DbType="Bit NOT NULL")]
		public bool IsAnonymous
		{
			get
			{
				return this._IsAnonymous;
			}
			set
			{
				if ((this._IsAnonymous != value))
				{
					this.SendPropertyChanging();
					this._IsAnonymous = value;
					this.SendPropertyChanged("IsAnonymous");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AcceptedTerms", DbType="Bit NOT NULL")]
		public bool AcceptedTerms
		{
			get
			{
				return this._AcceptedTerms;
			}
			set
			{
				if ((this._AcceptedTerms != value))
				{
					this.SendPropertyChanging();
					this._AcceptedTerms = value;
					this.SendPropertyChanged("AcceptedTerms");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_CustomFamilies_SelectUser", Storage="_CustomFamilies", ThisKey="Id", OtherKey="UserId", DeleteRule="NO ACTION")]
		public EntitySet<CustomFamily> CustomFamilies
		{
			get
			{
				return this._CustomFamilies;
			}
			set
			{
				this._CustomFamilies.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_CustomLoads_SelectUser", Storage="_CustomLoads", ThisKey="Id", OtherKey="UserId", DeleteRule="NO ACTION")]
		public EntitySet<CustomLoad> CustomLoads
		{
			get
			{
				return this._CustomLoads;
			}
			set
			{
				this._CustomLoads.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_CustomTables_SelectUser", Storage="_CustomTables", ThisKey="Id", OtherKey="UserId", DeleteRule="NO ACTION")]
		public EntitySet<CustomTable> CustomTables
		{
			get
			{
				return this._CustomTables;
			}
			set
			{
				this._CustomTables.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_SelectUser_Project", Storage="_Project", ThisKey="CurrentProjectId", OtherKey="Id", IsForeignKey=true)]
		public Project Project
		{
			get
			{
				return this._Project.Entity;
			}
			set
			{
				Project previousValue = this._Project.Entity;
				if (((previousValue != value) 
							|| (this._Project.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Project.Entity = null;
						previousValue.SelectUsers.Remove(this);
					}
					this._Project.Entity = value;
					if ((value != null))
					{
						value.SelectUsers.Add(this);
						this._CurrentProjectId = value.Id;
					}
					else
					{
						this._CurrentProjectId = default(Nullable<System.Guid>);
					}
					this.SendPropertyChanged("Project");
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
		
		private void attach_CustomFamilies(CustomFamily entity)
		{
			this.SendPropertyChanging();
			entity.SelectUser = this;
		}
		
		private void detach_CustomFamilies(CustomFamily entity)
		{
			this.SendPropertyChanging();
			entity.SelectUser = null;
		}
		
		private void attach_CustomLoads(CustomLoad entity)
		{
			this.SendPropertyChanging();
			entity.SelectUser = this;
		}
		
		private void detach_CustomLoads(CustomLoad entity)
		{
			this.SendPropertyChanging();
			entity.SelectUser = null;
		}
		
		private void attach_CustomTables(CustomTable entity)
		{
			this.SendPropertyChanging();
			entity.SelectUser = this;
		}
		
		private void detach_CustomTables(CustomTable entity)
		{
			this.SendPropertyChanging();
			entity.SelectUser = null;
		}
	}
}
#pragma warning restore 1591

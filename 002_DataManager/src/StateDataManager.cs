/*
 * Keeps each user's project state and user-owned custom data in a LINQ to SQL data context.
 * SetCurrentUser picks the current user, loading it by id or, when none exists, purging stale
 * anonymous accounts and creating a new anonymous user with a working project; most project
 * methods require that user to be set. The user's Project is the editable working copy:
 * LoadProject copies a stored project into it, SaveProject copies it out to the linked LastSave
 * project, and CopyDataMembers does both copies from the context's mapping metadata. Custom loads,
 * families and tables keep their list fields as comma-separated strings. Most changes are only
 * queued on the context until CommitChanges submits them, but new-project creation and anonymous
 * clean-up submit on their own.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Reflection;
using System.Text;
using FileReader;
using Omu.ValueInjecter;
using SelectConfiguration;
using SelectBusiness;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System.Globalization;
using System.Data.Linq.Mapping;
using SelectBusiness.Abstract;

namespace DataManager
{
    /// <summary>
    /// Wraps one data context and one current user for the life of the instance; Dispose closes the
    /// connection and disposes the context, so an instance is not usable afterwards.
    /// </summary>
    public class StateDataManager: IDisposable
    {
        /// <summary>
        /// Passed into every ProjectModel built here for defaults; stays null when the
        /// connection-string-only constructor is used.
        /// </summary>
        private ISelectData _data;
        /// <summary>
        /// The LINQ to SQL context; every query, insert, delete and SubmitChanges in this class
        /// goes through this one instance, so queued changes from different methods are submitted
        /// together.
        /// </summary>
        private readonly Selectprojectdata _projectData;
        /// <summary>
        /// The user whose Project is the working copy; null until SetCurrentUser or NewUserAccount
        /// assigns it, and EnsureCurrentUser throws while it is null.
        /// </summary>
        private SelectUser _currentUser;

        /// <summary>
        /// Resolves the user at once, so an unknown userId already creates an anonymous account and
        /// runs the anonymous clean-up during construction.
        /// </summary>
        public StateDataManager(string connectionString, Guid userId, ISelectData data)
        {
            _data = data;
            _projectData = new Selectprojectdata(connectionString);
            SetCurrentUser(userId);
        }

        /// <summary>
        /// Leaves the current user unset; SetCurrentUser must be called before any method that
        /// calls EnsureCurrentUser.
        /// </summary>
        public StateDataManager(string connectionString, ISelectData data)
        {
            _data = data;
            _projectData = new Selectprojectdata(connectionString);
        }

        /// <summary>
        /// Leaves both the user and _data unset, so this instance can only be used for the queries
        /// and custom-data methods that need neither.
        /// </summary>
        public StateDataManager(string connectionString)
        {
            _projectData = new Selectprojectdata(connectionString);
        }

        public SelectUser User
        {
            get { return _currentUser; }
        }

        /// <summary>
        /// Returns only the user's explicitly saved projects, newest LastUpdate first; autosave
        /// working copies are filtered out, and the whole query runs in the database before the
        /// models are built.
        /// </summary>
        public List<AvailableProjectModel> GetAvaliableProjects()
        {
            EnsureCurrentUser();

            return _projectData.Projects
                .Where(project => project.UserId == _currentUser.Id && project.IsAutoSave == false)
                .OrderByDescending(project => project.LastUpdate)
                .Select(project => new AvailableProjectModel
                                       {
                                           ProjectID = project.Id, 
                                           LastModified = project.LastUpdate, 
                                           Name = project.Title
                                       }).ToList();
        }

        /// <summary>
        /// Same filter and order as the other overload, but Take limits the result to the newest
        /// numberToGet projects; with 5 and eight saved projects the five most recently updated
        /// come back, and with 0 the list is empty.
        /// </summary>
        public List<AvailableProjectModel> GetAvaliableProjects(int numberToGet)
        {
            EnsureCurrentUser();

            return _projectData.Projects
                .Where(project => project.UserId == _currentUser.Id && project.IsAutoSave == false)
                .OrderByDescending(project => project.LastUpdate)
                .Take(numberToGet)
                .Select(project => new AvailableProjectModel
                    {
                        ProjectID = project.Id,
                        LastModified = project.LastUpdate,
                        Name = project.Title
                    }).ToList();
        }

        /// <summary>
        /// Replacing LastSave with a new Project makes SaveProject copy into a fresh record instead
        /// of overwriting the previously saved one.
        /// </summary>
        public void SaveProjectAsNew()
        {
            _currentUser.Project.LastSave = new Project();
            SaveProject();
        }

        /// <summary>
        /// Copies the working project into its LastSave project and marks that copy as a real save;
        /// nothing is written until CommitChanges.
        /// </summary>
        public void SaveProject()
        {
            EnsureCurrentUser();

            if (_currentUser.Project.LastSave == null)
            {
                _currentUser.Project.LastSave = new Project();
            }

            // The target's Id is captured before copying because CopyDataMembers also copies Id,
            // and restoring it keeps the saved record's own identity instead of the working copy's
            // Id.
            Project savedProject = _currentUser.Project.LastSave;
            Guid savedProjectId = savedProject.Id;
            CopyDataMembers(_currentUser.Project, savedProject);
            savedProject.Id = savedProjectId;
            // Set after the copy because the working copy carries IsAutoSave true, which would
            // otherwise hide the save from GetAvaliableProjects.
            savedProject.IsAutoSave = false;
        }

        /// <summary>
        /// Copies every non-association column of the source's mapped table onto the target, so
        /// related entities and collections are never touched; the mapping is looked up from the
        /// source's runtime type.
        /// </summary>
        public void CopyDataMembers(object sourceEntity, object targetEntity)
        {
            foreach (MetaDataMember mem in _projectData.Mapping.GetTable(sourceEntity.GetType()).RowType.DataMembers.Where(mem => !mem.IsAssociation))
            {
                object targetValue = mem.StorageAccessor.GetBoxedValue(targetEntity);
                object sourceValue = mem.StorageAccessor.GetBoxedValue(sourceEntity);
                // Copies only when the stored values differ, avoiding needless change tracking; a
                // null source over a non-null target copies the null, while two nulls or two equal
                // values (Title "A" on both) are skipped.
                if ((sourceValue == null && targetValue != null) || (sourceValue != null && !sourceValue.Equals(targetValue)))
                {
                    // The copy goes through the public property, not the storage field, so members
                    // without a public setter are left as they are on the target.
                    PropertyInfo prop = targetEntity.GetType().GetProperty(mem.Name);
                    if (prop.GetSetMethod(false) != null)
                    {
                        prop.SetValue(targetEntity, prop.GetValue(sourceEntity, null), null);
                    }
                }
            }
        }

        /// <summary>
        /// Looks the project up by Id alone, not by owner, then loads it into the working copy;
        /// throws ApplicationException when no project has that Id.
        /// </summary>
        public Project LoadProject(Guid projectID)
        {
            EnsureCurrentUser();

            Project project = _projectData.Projects.Where(project1 => project1.Id == projectID).FirstOrDefault();

            if (project != null)
            {
                return AssignAsCurrentProject(project);
            }

            throw new ApplicationException("Could not find project with id " + projectID);
        }

        private void EnsureCurrentUser()
        {
            if (_currentUser == null)
            {
                throw new ApplicationException("No Current User");
            }
        }

        /// <summary>
        /// Overwrites the working copy with the loaded project's columns while keeping the working
        /// copy's own Id, flagging it as autosave and pointing LastSaveId at the loaded project so
        /// a later SaveProject can write back to it.
        /// </summary>
        private Project AssignAsCurrentProject(Project project)
        {
            EnsureCurrentUser();
            var currentProjectID = _currentUser.Project.Id;
            CopyDataMembers(project, _currentUser.Project);
            _currentUser.Project.Id = currentProjectID;
            _currentUser.Project.IsAutoSave = true;
            _currentUser.Project.LastSaveId = project.Id;
            return _currentUser.Project;
        }

        /// <summary>
        /// When the user has no working project, builds one from ProjectModel defaults, inserts it,
        /// submits at once and reloads the user; otherwise resets the existing working copy to
        /// defaults in place without submitting.
        /// </summary>
        public Project NewProject()
        {
            EnsureCurrentUser();

            if (_currentUser.CurrentProjectId == null)
            {
                // ProjectModel supplies the defaults; InjectFrom from Omu.ValueInjecter then
                // copies its same-named, same-typed properties onto the Project, with LegacyFields
                // covering properties that ProjectModel keeps apart.
                var projectModel = new ProjectModel(_data);
                projectModel.Online = true;
                projectModel.InsertDefaults();
                projectModel.Id = Guid.NewGuid();
                projectModel.UserId = _currentUser.Id;

                var project = new Project();
                project.InjectFrom(projectModel);
                if(projectModel.LegacyFields != null) project.InjectFrom(projectModel.LegacyFields);
                // Derived from the model's View rather than injected, because the Project stores
                // it as a flag.
                project.IsCondensingUnitView = projectModel.View == ProductGroup.CondensingUnits;
                _projectData.Projects.InsertOnSubmit(project);
                _currentUser.CurrentProjectId = project.Id;

                // The submit is needed before SetCurrentUser re-reads the user from the database,
                // so that the reloaded user reflects the new CurrentProjectId and project.
                CommitChanges();
                SetCurrentUser(_currentUser.Id);
                return project;
            }
            else
            {
                var projectModel = new ProjectModel(_data);
                projectModel.Online = true;
                // Round-trips the current project through the model so that InsertDefaults runs on
                // the user's existing values before they are injected back onto the same tracked
                // entity.
                projectModel.InjectFrom(_currentUser.Project);
                projectModel.LegacyFields.InjectFrom(_currentUser.Project);
                projectModel.InsertDefaults();
                projectModel.UserId = _currentUser.Id;

                _currentUser.Project.InjectFrom(projectModel);
                if(projectModel.LegacyFields != null) _currentUser.Project.InjectFrom(projectModel.LegacyFields);
                _currentUser.Project.IsCondensingUnitView = projectModel.View == ProductGroup.CondensingUnits;
            }
            
            return _currentUser.Project;
        }

        /// <summary>
        /// The only public way to persist queued inserts, updates and deletes; callers of the
        /// create, update and delete methods below must call it.
        /// </summary>
        public void CommitChanges()
        {
            _projectData.SubmitChanges();
        }

        /// <summary>
        /// Falls back to creating an anonymous user for an id with no account, so this never
        /// returns null, but that path also deletes stale anonymous data and inserts rows.
        /// </summary>
        public SelectUser SetCurrentUser(Guid userId)
        {
            SelectUser user = _projectData.SelectUsers.FirstOrDefault(u => u.Id == userId);
            _currentUser = user ?? CreateAnonymousUser(userId);
            return _currentUser;
        }

        /// <summary>
        /// Stale anonymous accounts are purged before the new one is added, so the new user is
        /// never caught by the clean-up; the placeholder details use empty strings rather than
        /// nulls and the language "en".
        /// </summary>
        private SelectUser CreateAnonymousUser(Guid userId)
        {
            ClearOldAnonymousUserData();
            var userDetails = new UserDetailsViewModel
                                  {
                                      UserId = userId,
                                      FirstName = "Anonymous User",
                                      Surname = string.Empty,
                                      EmailAddress = string.Empty,
                                      AddressLine1 = string.Empty,
                                      AddressLine2 = string.Empty,
                                      AddressLine3 = string.Empty,
                                      Company = string.Empty,
                                      Country = string.Empty,
                                      PhoneNumber = string.Empty,
                                      Postcode = string.Empty,
                                      Language = "en",
                                      IsAnonymous = true
                                  };

            return NewUserAccount(userId, userDetails);
        }

        /// <summary>
        /// Clear old anonymous user data
        /// </summary>
        private void ClearOldAnonymousUserData()
        {
            var data = GetAnonymousDataToDelete();

            var anonymousCustomFamilies = _projectData.CustomFamilies.Where(c => data.UserIds.Contains(c.UserId)).ToList();
            _projectData.CustomFamilies.DeleteAllOnSubmit(anonymousCustomFamilies);
            _projectData.SubmitChanges();

            var anonymousCustomTables = _projectData.CustomTables.Where(c => data.UserIds.Contains(c.UserId)).ToList();
            _projectData.CustomTables.DeleteAllOnSubmit(anonymousCustomTables);
            _projectData.SubmitChanges();

            var anonymousCustomLoads = _projectData.CustomLoads.Where(c => data.UserIds.Contains(c.UserId)).ToList();
            _projectData.CustomLoads.DeleteAllOnSubmit(anonymousCustomLoads);
            _projectData.SubmitChanges();

            var users = _projectData.SelectUsers.Where(u => data.UserIds.Contains(u.Id)).ToList();
            _projectData.SelectUsers.DeleteAllOnSubmit(users);
            _projectData.SubmitChanges();

            var projects = _projectData.Projects.Where(p => data.ProjectIds.Contains(p.Id)).ToList();
            _projectData.Projects.DeleteAllOnSubmit(projects);

            _projectData.SubmitChanges();
        }

        private DataPendingDeletion GetAnonymousDataToDelete()
        {
            // Group-joins each anonymous user with the projects whose UserId matches and takes the
            // newest LastUpdate among them; only users whose newest update is older than one month
            // before now are kept, so a user last active five weeks ago is selected and one active
            // three weeks ago is not.
            var result = (from u in _projectData.SelectUsers.Where(u => u.IsAnonymous)
                         join p in _projectData.Projects on (Guid?)u.Id equals p.UserId into projects
                         select  
                            new
                                {
                                    User = u,
                                    Projects = projects,
                                    LastUpdate = projects.Max(p => p.LastUpdate)
                                })
                                .Where(u => u.LastUpdate < DateTime.Now.AddMonths(-1)).ToList();

            // Projects and users are materialised separately so their ids can be returned and
            // their tracked entities edited below.
            var projectsToDelete = result.SelectMany(u => u.Projects).ToList();
            var usersToDelete = result.Select(u => u.User).ToList();

            var dataToDelete = new DataPendingDeletion();

            dataToDelete.UserIds = usersToDelete.Select(u => u.Id).ToList();
            dataToDelete.ProjectIds = projectsToDelete.Select(p => p.Id).ToList();

            // Clearing LastSaveId and UserId on the projects and CurrentProjectId on the users,
            // then submitting, removes the links between these rows before the deletes in
            // ClearOldAnonymousUserData run.
            foreach (var project in projectsToDelete)
            {
                project.LastSaveId = null;
                project.UserId = null;
            }

            foreach (var user in usersToDelete)
            {
                user.CurrentProjectId = null;
            }

            _projectData.SubmitChanges();

            return dataToDelete;
        }

        /// <summary>
        /// Creates a user with a hand-built first project of fixed display defaults (RpmSpeed 1500,
        /// PercentLoaded 100, tab from the DefaultTabId setting); postcode and phonenumber must be
        /// non-null because they are trimmed, and Language takes the current culture's name.
        /// </summary>
        public SelectUser NewUserAccount(Guid userId, string firstName, string surname, string company, string emailaddress, string address1, string address2, string address3, string postcode, string country, string phonenumber)
        {
            var user = new SelectUser
            {
                Id = userId,
                FirstName = firstName,
                Surname = surname,
                Company = company,
                EmailAddress = emailaddress,
                AddressLine1 = address1,
                AddressLine2 = address2,
                AddressLine3 = address3,
                Country = country,
                Language = CultureInfo.CurrentCulture.ToString(),
                Postcode = postcode.Trim(),
                PhoneNumber = phonenumber.Trim(),
                IsFirstLogin = true,
                AcceptedTerms = true
            };
            var project = new Project
                          {
                              UserId = userId,
                              IsAutoSave = true,
                              Title = "New Project",
                              ShowAccessories = true,
                              ShowDrawing = true,
                              ShowEnvelope = true,
                              ShowMotorCodes = true,
                              ShowPerformance = true,
                              ShowSelectionList = true,
                              ShowTables = true,
                              ShowTechnicalData = true,
                              RpmSpeed = 1500,
                              PercentLoaded = 100,
                              DisplayTabId = Config.GetSetting("DefaultTabId")
                          };
            // The user and project are linked in both directions before the insert so the context
            // sees the project as part of the same object graph as the user.
            project.SelectUsers.Add(user);
            user.Project = project;

            _projectData.SelectUsers.InsertOnSubmit(user);
            // NewProject reads _currentUser, so the new user must be current before it is called.
            _currentUser = user;

            NewProject();

            return user;
        }

        /// <summary>
        /// Same flow as the other overload, but the first project's values come from ProjectModel
        /// defaults with a new Guid, and the user's details, including IsAnonymous and
        /// AcceptedTerms, come from the view model.
        /// </summary>
        public SelectUser NewUserAccount(Guid userId, UserDetailsViewModel userDetails)
        {
            var user = new SelectUser
            {
                Id = userId,
                FirstName = userDetails.FirstName,
                Surname = userDetails.Surname,
                Company = userDetails.Company,
                EmailAddress = userDetails.EmailAddress,
                AddressLine1 = userDetails.AddressLine1,
                AddressLine2 = userDetails.AddressLine2,
                AddressLine3 = userDetails.AddressLine3,
                Country = userDetails.Country,
                Language = userDetails.Language,
                Postcode = userDetails.Postcode,
                PhoneNumber = userDetails.PhoneNumber,
                IsFirstLogin = true,
                IsAnonymous = userDetails.IsAnonymous,
                AcceptedTerms = userDetails.AcceptedTerms
            };

            var projectModel = new ProjectModel(_data)
            {
                Id = Guid.NewGuid(),
                Online = true,
                UserId = userId
            };
            projectModel.InsertDefaults();
            var project = new Project();
            project.InjectFrom(projectModel);
            if (projectModel.LegacyFields != null) project.InjectFrom(projectModel.LegacyFields);

            project.SelectUsers.Add(user);
            user.Project = project;

            _projectData.SelectUsers.InsertOnSubmit(user);
            _currentUser = user;

            NewProject();

            return user;
        }

        /// <summary>
        /// Closes and disposes the context's connection before disposing the context itself.
        /// </summary>
        public void Dispose()
        {
            _projectData.Connection.Close();
            _projectData.Connection.Dispose();
            _projectData.Dispose();
        }

        /// <summary>
        /// Returns the highest ChangeScript number in the change log, or 0 when the table has no
        /// rows.
        /// </summary>
        public int GetDbVersion()
        {
            var changeLog = _projectData
                .ChangeLogs
                .OrderByDescending(changeLog => changeLog.ChangeScript)
                .FirstOrDefault();

            return changeLog != null ? changeLog.ChangeScript : 0;
        }


        //CustomLoads
        public CustomLoad GetCustomLoadsForLocation(Guid userId, string location)
        {
            return _projectData.CustomLoads.Where(cl => cl.UserId == userId && cl.Location == location).FirstOrDefault();
        }

        public List<CustomLoad> GetAllCustomLoadsForUser(Guid userId)
        {
            return _projectData.CustomLoads.Where(cl => cl.UserId == userId).ToList();
        }

        /// <summary>
        /// Joins the day loads and night percentages into comma-separated strings, each value
        /// formatted with ToRoundedString(2); an empty list gives an empty string, and the new row
        /// is only queued.
        /// </summary>
        public void CreateCustomLoads(CustomLoadsModel customLoad)
        {
            var newCustomLoad = new CustomLoad();
            newCustomLoad.ID = customLoad.ID;
            newCustomLoad.UserId = customLoad.UserId;
            newCustomLoad.Location = customLoad.Location;

            var dayloads = new StringBuilder();
            foreach (var dayload in customLoad.DayLoads)
            {
                // A comma goes in front of every value after the first, so three values a, b, c
                // give "a,b,c" with no trailing separator.
                if (dayloads.Length > 0)
                    dayloads.Append(",");

                dayloads.Append(dayload.ToRoundedString(2));
            }
            newCustomLoad.DayLoads = dayloads.ToString();

            var nightLoadPercentages = new StringBuilder();
            foreach (var nightLoadPercentage in customLoad.NightLoadPercentages)
            {
                if (nightLoadPercentages.Length > 0)
                    nightLoadPercentages.Append(",");

                nightLoadPercentages.Append(nightLoadPercentage.ToRoundedString(2));
            }
            newCustomLoad.NightLoadPercentages = nightLoadPercentages.ToString();

            _projectData.CustomLoads.InsertOnSubmit(newCustomLoad);
        }

        /// <summary>
        /// Finds the record by user and location, then overwrites its ID and fields; when none
        /// exists for that pair it falls through to creating one, so this works as an
        /// insert-or-update.
        /// </summary>
        public void UpdateCustomLoads(CustomLoadsModel customLoad)
        {
            var customLoadToUpdate = GetCustomLoadsForLocation(customLoad.UserId, customLoad.Location);

            if (customLoadToUpdate != null)
            {
                customLoadToUpdate.ID = customLoad.ID;
                customLoadToUpdate.UserId = customLoad.UserId;
                customLoadToUpdate.Location = customLoad.Location;

                var dayloads = new StringBuilder();
                foreach (var dayload in customLoad.DayLoads)
                {
                    if (dayloads.Length > 0)
                        dayloads.Append(",");

                    dayloads.Append(dayload.ToRoundedString(2));
                }
                customLoadToUpdate.DayLoads = dayloads.ToString();

                var nightLoadPercentages = new StringBuilder();
                foreach (var nightLoadPercentage in customLoad.NightLoadPercentages)
                {
                    if (nightLoadPercentages.Length > 0)
                        nightLoadPercentages.Append(",");

                    nightLoadPercentages.Append(nightLoadPercentage.ToRoundedString(2));
                }
                customLoadToUpdate.NightLoadPercentages = nightLoadPercentages.ToString();
            }
            else
            {
                //note: As its a new Customload we create a new Record
                CreateCustomLoads(customLoad);
            }
        }

        /// <summary>
        /// A missing load for the pair is ignored; the delete is only queued.
        /// </summary>
        public void DeleteCustomLoadsForLocation(Guid userId, string location)
        {
            var customLoadForLocation = GetCustomLoadsForLocation(userId, location);

            if (customLoadForLocation != null)
            {
                _projectData.CustomLoads.DeleteOnSubmit(customLoadForLocation);
            }
        }
        /// <summary>
        /// Unlike the location-based delete, this one finds the load by its ID; nothing happens
        /// when the ID is unknown.
        /// </summary>
        public void DeleteCustomLoad(Guid customLoadId)
        {
            var customLoadToDelete = _projectData.CustomLoads.Where(cl => cl.ID == customLoadId).FirstOrDefault();

            if (customLoadToDelete != null)
            {
                _projectData.CustomLoads.DeleteOnSubmit(customLoadToDelete);
            }
        }

        //CustomFamilies
        public int CustomFamilyCountForUser(Guid userId)
        {
            return _projectData.CustomFamilies.Where(cf => cf.UserId == userId).Count();
        }

        public CustomFamily GetCustomFamily(Guid customFamilyId)
        {
            return _projectData.CustomFamilies.Where(cf => cf.ID == customFamilyId).FirstOrDefault();
        }

        public List<CustomFamily> GetCustomFamiliesForUser(Guid userId)
        {
            return _projectData.CustomFamilies.Where(cf => cf.UserId == userId).ToList();
        }
        
        /// <summary>
        /// BaseModelIndexes are joined with commas as they are, without rounding; the insert is
        /// queued until CommitChanges.
        /// </summary>
        public void CreateCustomFamily(CustomFamilyModel customFamily)
        {
            var newCustomFamily = new CustomFamily
            {
                ID = customFamily.ID,
                UserId = customFamily.UserId,
                Name = customFamily.Name
            };

            var baseModelIndexes = new StringBuilder();
            foreach (var baseModelIndex in customFamily.BaseModelIndexes)
            {
                if (baseModelIndexes.Length > 0)
                    baseModelIndexes.Append(",");

                baseModelIndexes.Append(baseModelIndex);
            }
            newCustomFamily.BaseModelIndexes = baseModelIndexes.ToString();

            _projectData.CustomFamilies.InsertOnSubmit(newCustomFamily);
        }

        /// <summary>
        /// Looks the family up by ID and overwrites its fields, or creates it when the ID is not
        /// found.
        /// </summary>
        public void UpdateCustomFamily(CustomFamilyModel customFamily)
        {
            var familyToUpdate = GetCustomFamily(customFamily.ID);

            if (familyToUpdate != null)
            {
                familyToUpdate.ID = customFamily.ID;
                familyToUpdate.UserId = customFamily.UserId;
                familyToUpdate.Name = customFamily.Name;

                var baseModelIndexes = new StringBuilder();
                foreach (var baseModelIndex in customFamily.BaseModelIndexes)
                {
                    if (baseModelIndexes.Length > 0)
                        baseModelIndexes.Append(",");

                    baseModelIndexes.Append(baseModelIndex);
                }
                familyToUpdate.BaseModelIndexes = baseModelIndexes.ToString();
            }
            else
            {
                //note: As its a new Family we create a new Record
                CreateCustomFamily(customFamily);
            }
        }

        /// <summary>
        /// An unknown ID is ignored; the delete waits for CommitChanges.
        /// </summary>
        public void DeleteCustomFamily(Guid customFamilyId)
        {
            var familyToDelete = GetCustomFamily(customFamilyId);

            if (familyToDelete != null)
            {
                _projectData.CustomFamilies.DeleteOnSubmit(familyToDelete);
            }
        }

        /// <summary>
        /// The match is on owner and exact name, so the same name can exist for different users.
        /// </summary>
        public bool CustomFamilyNameExistsForUser(Guid userId, string name)
        {
            return _projectData.CustomFamilies.Where(cf => cf.UserId == userId && cf.Name == name).Count() > 0;
        }

        //CustomTables
        public int CustomTableCountForUser(Guid userId, bool isCondensingUnitTable, MeasurementUnits units)
        {
            return _projectData.CustomTables.Where(ct => ct.UserId == userId && ct.IsCondensingUnitTable == isCondensingUnitTable && ct.Units == (int)units).Count();
        }

        public CustomTable GetCustomTable(Guid customTableId)
        {
            return _projectData.CustomTables.Where(ct => ct.ID == customTableId).FirstOrDefault();
        }

        public List<CustomTable> GetCustomTablesForUser(Guid userId)
        {
            // Sorted by Name so callers get a stable alphabetical list.
            return _projectData.CustomTables.Where(ct => ct.UserId == userId).OrderBy(ct => ct.Name).ToList();
        }

        /// <summary>
        /// Same ordering, narrowed to one unit system and one table kind; units is compared through
        /// its integer value because the column stores an int.
        /// </summary>
        public List<CustomTable> GetCustomTablesForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable)
        {
            return _projectData.CustomTables.Where(ct => ct.UserId == userId && ct.IsCondensingUnitTable == isCondensingUnitTable && ct.Units == (int)units).OrderBy(ct => ct.Name).ToList();
        }

        /// <summary>
        /// Copies every scalar field and stores the enum Units as its integer; column and row
        /// headers become comma-separated strings formatted with ToRoundedString(2).
        /// </summary>
        public void CreateCustomTable(CustomTableModel customTable)
        {
            var newCustomTable = new CustomTable
            {
                ID = customTable.ID,
                UserId = customTable.UserId,
                Name = customTable.Name,
                ColumnEnd = customTable.ColumnEnd,
                ColumnIncrement = customTable.ColumnIncrement,
                ColumnStart = customTable.ColumnStart,
                RowStart = customTable.RowStart,
                RowIncrement = customTable.RowIncrement,
                RowEnd = customTable.RowEnd,
                IsCondensingUnitTable = customTable.IsCondensingUnitTable,
                IsCustom = customTable.IsCustom,
                CustomColumnCount = customTable.CustomColumnCount,
                CustomRowCount = customTable.CustomRowCount,
                Units = (int)customTable.Units
            };

            var columnheaders = new StringBuilder();
            foreach (var columnheader in customTable.ColumnHeaders)
            {
                if (columnheaders.Length > 0)
                    columnheaders.Append(",");

                columnheaders.Append(columnheader.ToRoundedString(2));
            }
            newCustomTable.ColumnHeaders = columnheaders.ToString();

            var rowheaders = new StringBuilder();
            foreach (var rowheader in customTable.RowHeaders)
            {
                if (rowheaders.Length > 0)
                    rowheaders.Append(",");

                rowheaders.Append(rowheader.ToRoundedString(2));
            }
            newCustomTable.RowHeaders = rowheaders.ToString();

            _projectData.CustomTables.InsertOnSubmit(newCustomTable);
        }

        /// <summary>
        /// Looks the table up by ID and overwrites its fields and headers, or creates it when the
        /// ID is not found; Units is not among the fields copied here, so an existing table keeps
        /// its stored Units.
        /// </summary>
        public void UpdateCustomTable(CustomTableModel customTable)
        {
            var TableToUpdate = GetCustomTable(customTable.ID);

            if (TableToUpdate != null)
            {
                TableToUpdate.ID = customTable.ID;
                TableToUpdate.UserId = customTable.UserId;
                TableToUpdate.Name = customTable.Name;
                TableToUpdate.ColumnEnd = customTable.ColumnEnd;
                TableToUpdate.ColumnIncrement = customTable.ColumnIncrement;
                TableToUpdate.ColumnStart = customTable.ColumnStart;
                TableToUpdate.RowStart = customTable.RowStart;
                TableToUpdate.RowIncrement = customTable.RowIncrement;
                TableToUpdate.RowEnd = customTable.RowEnd;
                TableToUpdate.IsCondensingUnitTable = customTable.IsCondensingUnitTable;
                TableToUpdate.IsCustom = customTable.IsCustom;
                TableToUpdate.CustomColumnCount = customTable.CustomColumnCount;
                TableToUpdate.CustomRowCount = customTable.CustomRowCount;

                var columnheaders = new StringBuilder();
                foreach (var columnheader in customTable.ColumnHeaders)
                {
                    if (columnheaders.Length > 0)
                        columnheaders.Append(",");

                    columnheaders.Append(columnheader.ToRoundedString(2));
                }
                TableToUpdate.ColumnHeaders = columnheaders.ToString();

                var rowheaders = new StringBuilder();
                foreach (var rowheader in customTable.RowHeaders)
                {
                    if (rowheaders.Length > 0)
                        rowheaders.Append(",");

                    rowheaders.Append(rowheader.ToRoundedString(2));
                }
                TableToUpdate.RowHeaders = rowheaders.ToString();
            }
            else
            {
                //note: As its a new Custom Table we create a new Record
                CreateCustomTable(customTable);
            }
        }

        /// <summary>
        /// An unknown ID is ignored; the delete is only queued.
        /// </summary>
        public void DeleteCustomTable(Guid customTableId)
        {
            var TableToDelete = GetCustomTable(customTableId);

            if (TableToDelete != null)
            {
                _projectData.CustomTables.DeleteOnSubmit(TableToDelete);
            }
        }

        /// <summary>
        /// Checks the name within the same user, table kind and units scope as
        /// CustomTableCountForUser, so one name may repeat across scopes.
        /// </summary>
        public bool CustomTableNameExistsForUser(Guid userId, string name, MeasurementUnits units, bool isCondensingUnitTable)
        {
            return _projectData.CustomTables.Any(ct => ct.UserId == userId && ct.IsCondensingUnitTable == isCondensingUnitTable && ct.Units == (int) units && ct.Name == name);
        }

        /// <summary>
        /// Loads the user's projects and queues each for deletion; nothing is removed until
        /// CommitChanges.
        /// </summary>
        public void DeleteAllProjectsForUser(Guid userId)
        {
            var allProjects = _projectData.Projects.Where(p => p.UserId == userId).ToList();

            foreach (var project in allProjects)
            {
                _projectData.Projects.DeleteOnSubmit(project);
            }
        }

        /// <summary>
        /// Queues the user's deletion when found and does nothing for an unknown id; related rows
        /// are not touched here.
        /// </summary>
        public void DeleteUser(Guid userId)
        {
            var user = _projectData.SelectUsers.FirstOrDefault(u => u.Id == userId);

            if (user != null)
            {
                _projectData.SelectUsers.DeleteOnSubmit(user);
            }
        }


    }
}

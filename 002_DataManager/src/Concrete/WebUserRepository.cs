/*
 * Maps the database user record to UserDetailsViewModel and back. Each call goes through its own
 * StateDataManager. The selected tables are stored as a comma-separated string of GUIDs. On read,
 * each id is parsed, looked up and kept only if the table exists and belongs to this user. The
 * kept ids are then split into compressor and condensing unit lists. Saving rebuilds the string
 * with the same ownership filter. DeleteUserData removes the user's custom families, loads and
 * tables, then the user, then all their projects.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace DataManager.Concrete
{
    public class WebUserRepository : IUserRepository
    {
        protected ISelectData _data;

        protected ISelectData Data
        {
            get { return _data; }
        }

        public WebUserRepository(ISelectData data)
        {
            _data = data;
        }

        public UserDetailsViewModel GetUserDetails(Guid userId)
        {
            var userDetails = new UserDetailsViewModel();
            using (var dm = new StateDataManager(SelectConfiguration.Config.ConnectionString(), userId, Data))
            {
                if (dm.User != null)
                {
                    userDetails.InjectFrom(dm.User);
                    // The units are stored as an integer and cast to the MeasurementUnits enum.
                    userDetails.Units = (MeasurementUnits) dm.User.MeasurementUnits;
                    var compTables = new List<SelectedTableViewModel>();
                    var condTables = new List<SelectedTableViewModel>();
                    if (dm.User.SelectedTableIds != null)
                    {
                        // Empty entries are dropped, so "a,,b" yields two tokens and an empty
                        // string yields none.
                        foreach (var strId in dm.User.SelectedTableIds.Split(new[] {","}, StringSplitOptions.RemoveEmptyEntries))
                        {
                            Guid id;
                            // Tokens that are not valid GUIDs are skipped without error.
                            if (Guid.TryParse(strId, out id))
                            {
                                var selectedTable = dm.GetCustomTable(id);
                                // Ids pointing to a missing table or to another user's table are
                                // left out of both SelectedTableIds and the table lists.
                                if (selectedTable != null && selectedTable.UserId == userId)
                                {
                                    userDetails.SelectedTableIds.Add(id);
                                    var vm = new SelectedTableViewModel()
                                                 {
                                                     SelectedTableId = selectedTable.ID,
                                                     Units = (MeasurementUnits) selectedTable.Units
                                                 };
                                    if (selectedTable.IsCondensingUnitTable)
                                    {
                                        condTables.Add(vm);
                                    }
                                    else
                                    {
                                        compTables.Add(vm);
                                    }
                                }
                            }
                        }
                    }
                    // Both lists are always set when the user exists, even if empty, so stale
                    // table lists on the view model are replaced.
                    userDetails.SetCompTables(compTables.ToArray());
                    userDetails.SetCondUnitTables(condTables.ToArray());
                }
                else
                    userDetails = null;
            }
            return userDetails;
        }

        public void SaveUserDetails(UserDetailsViewModel userDetails, Guid userId)
        {
            using (var dm = new StateDataManager(SelectConfiguration.Config.ConnectionString(), userId, Data))
            {
                // Assumes the user record exists, because dm.User is used without a null check.
                dm.User.InjectFrom(userDetails);
                dm.User.MeasurementUnits = (Int32) userDetails.Units;
                var sb = new StringBuilder();
                foreach (var id in userDetails.SelectedTableIds)
                {
                    var selectedTable = dm.GetCustomTable(id);
                    if (selectedTable != null && selectedTable.UserId == userId)
                    {
                        // A comma goes only between entries, so two ids produce "id1,id2".
                        if (sb.Length > 0)
                            sb.Append(",");
                        sb.Append(id);
                    }
                }
                // The stored string is replaced completely. Ids that fail the ownership check are
                // dropped from storage.
                dm.User.SelectedTableIds = sb.ToString();
                dm.CommitChanges();
            }
        }

        public void CreateUserDetails(UserDetailsViewModel userDetails, Guid userId)
        {
            // Uses the constructor without a user id. The id is passed to NewUserAccount instead.
            using (var dm = new StateDataManager(SelectConfiguration.Config.ConnectionString(), Data))
            {
                dm.NewUserAccount(userId, userDetails);
                dm.CommitChanges();
            }
        }

        public void AcceptTerms(Guid userId)
        {
            using (var dm = new StateDataManager(SelectConfiguration.Config.ConnectionString(), userId, Data))
            {
                // Assumes the user record exists, because dm.User is dereferenced directly.
                dm.User.AcceptedTerms = true;
                dm.CommitChanges();
            }
        }

        public void DeleteUserData(Guid userId)
        {
            using (var dm = new StateDataManager(SelectConfiguration.Config.ConnectionString(), userId, Data))
            {
                // Each group is committed before the next one starts. If a later step throws, the
                // groups already committed stay deleted.
                var families = dm.GetCustomFamiliesForUser(userId);
                foreach (var family in families)
                {
                    dm.DeleteCustomFamily(family.ID);
                }
                dm.CommitChanges();

                var loads = dm.GetAllCustomLoadsForUser(userId);
                foreach (var load in loads)
                {
                    dm.DeleteCustomLoad(load.ID);
                }
                dm.CommitChanges();

                var tables = dm.GetCustomTablesForUser(userId);
                foreach (var tbl in tables)
                {
                    dm.DeleteCustomTable(tbl.ID);
                }
                dm.CommitChanges();

                dm.DeleteUser(userId);
                dm.CommitChanges();

                // Projects are deleted only after the user deletion has been committed.
                dm.DeleteAllProjectsForUser(userId);
                dm.CommitChanges();
            }
        }
    }
}

/*
 * Saves a ProjectModel to a file with BinaryFormatter and reads it back, passing through a flat
 * ProjectFile that ValueInjecter fills by matching property names, from the model and its
 * LegacyFields. Loading limits which types the formatter may build and turns any deserialization
 * failure into a null result. NewProject builds a fresh model with defaults. Every model gets the
 * shared SelectData instance.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using FileReader.Concrete;
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;

namespace DataManager.Concrete
{
    public class ProjectFileStore : IProjectFileStore
    {
        /// <summary>
        /// Shared instance handed to each ProjectModel this class creates.
        /// </summary>
        protected readonly SelectData _data = SelectData.Instance;

        public SelectData Data
        {
            get { return _data; }
        }

        public void SaveProject(ProjectModel projectModel, Guid userId, string fileName)
        {
            ProjectFile projectFile = new ProjectFile();
            projectFile.InjectFrom(projectModel);
            if (projectModel.LegacyFields != null)
            {
                // The fields of LegacyFields are injected after the model's own, so where names
                // match, the legacy value is the one written.
                projectFile.InjectFrom(projectModel.LegacyFields);
            }

            try
            {
                // FileMode.Create truncates an existing file, and FileShare.None keeps other
                // handles off it while writing.
                using (Stream stream = File.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    var bin = new BinaryFormatter();
                    bin.Serialize(stream, projectFile);
                    stream.Close();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public ProjectModel LoadProject(string fileName)
        {
            ProjectFile projectFile = null;
            // Errors in opening the file, such as a missing file, fall outside the try and reach
            // the caller. Only deserialization failures are swallowed, which leaves projectFile
            // null so the method returns null.
            using (Stream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                try
                {
                    var bin = new BinaryFormatter { Binder = new ProjectFileBinder() };
                    projectFile = (ProjectFile) bin.Deserialize(stream);
                }
                catch (Exception)
                {
                }
                stream.Close();
            }
            ProjectModel project = null;
            if (projectFile != null)
            {
                project = new ProjectModel(_data);
                // This is set before injection, so a same-named property in the file would replace
                // it.
                project.ErpFilterIndex = (int)ErpFilterOptions.AllModels;
                project.InjectFrom(projectFile);
                project.LegacyFields.InjectFrom(projectFile);

                // Files without a stored view fall back to the condensing-unit flag: true gives
                // CondensingUnits and false gives Compressors.
                if (project.View == ProductGroup.NotSet)
                {
                    project.View = projectFile.IsCondensingUnitView ? ProductGroup.CondensingUnits : ProductGroup.Compressors;
                }
                if (project.View == ProductGroup.AllView)
                {
                    project.UseAll = true;
                }
            }

            return project;
        }

        public ProjectModel NewProject(Guid userId)
        {
            var project = new ProjectModel(_data) {Id = Guid.NewGuid(), UserId = userId, IsAutoSave = true, ErpFilterIndex = (int)ErpFilterOptions.AllModels};
            project.InsertDefaults();
            return project;
        }

        /// <summary>
        /// A project file may come from someone else: only ProjectFile and the types of its
        /// properties are made from it; any other type named in the file is refused.
        /// </summary>
        private sealed class ProjectFileBinder : SerializationBinder
        {
            private static readonly Type[] AllowedTypes = { typeof(ProjectFile), typeof(ProductGroup), typeof(Guid), typeof(Guid?), typeof(int?), typeof(double?), typeof(decimal?) };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Matches on the exact full type name and ignores the assembly name given by the
                // file.
                Type type = AllowedTypes.FirstOrDefault(t => t.FullName == typeName);
                if (type == null)
                {
                    throw new SerializationException("Type not allowed in a project file: " + typeName);
                }
                return type;
            }
        }
    }
}

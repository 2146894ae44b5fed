/*
 * Stores puzzle progress per picture set alias and picture index as XML at a fixed path, with a
 * normal and a rotation value per picture where -1 means none yet. GameProgressState.Load reads
 * the file or creates and saves an empty one. AddProgress and RemoveProgress find or create the
 * package, delegate to it, and save the whole file at once. Packages are matched by alias and
 * pictures mostly by their stored index, while regular lookups and CollectProgress read pictures
 * by array slot, which AddPicture keeps equal to the index as pictures are added.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

namespace GameProgress
{
    [Serializable]
    [XmlType("PackageProgress")]
    [XmlInclude(typeof(PictureProgress))]
	public class PackageProgress
	{
		[XmlAttribute("id")]
		public string alias;

		[XmlArray("Pictures"),XmlArrayItem("Element")]
        public PictureProgress[] pictures = new PictureProgress[0];

        public PackageProgress()
        {
        }

        public PackageProgress (string alias)
		{
            this.alias = alias;
		}

        /// <summary>
        /// Returns one value per array slot in order, so filler entries made by AddPicture appear
        /// as -1; a package holding only pictures 0 and 2 yields [a, -1, b].
        /// </summary>
        public int[] CollectProgress(bool rotation)
        {
            int[] res = new int[pictures.Length];
            for (var i = 0; i < pictures.Length; i++)
            {
                res[i] =  rotation ? pictures[i].rotationProgress : pictures[i].normalProgress;
            }
            return res;
        }

        /// <summary>
        /// Finds the entry by its index field, creates it through AddPicture when absent, then
        /// raises its values.
        /// </summary>
        public void AddProgress(int index, int mode, bool rotation)
        {
            Debug.Log(string.Format("AddProgress: {0} {1} {2} {3}", alias, index, mode, rotation));
            int picture_index = findPictureIndex(index);
            PictureProgress progress = picture_index > -1 ? pictures[picture_index] : AddPicture(index);
            progress.AddProgress(mode, rotation);
        }

        /// <summary>
        /// Removes entries whose index field matches; the entries after a removed one shift down a
        /// slot.
        /// </summary>
        public void RemoveProgress(int index)
        {
            for (int i = 0; i < pictures.Length; i++)
            {
                if (pictures[i].index == index)
                {
                    ArrayWizard.RemoveAt<PictureProgress>(ref pictures, i);
                }
            }
        }

        public PictureProgress AddPicture(int index)
        {
            Debug.Log("Add: " + index);
            // The array is grown so that a picture's slot equals its index; adding index 4 to two
            // entries fills slots 2 to 4 with fresh entries, each at -1 progress. An index below the
            // length (a removed picture's) gets a fresh entry at its slot, and later entries move up one.
            PictureProgress[] new_progress_array = new PictureProgress[Math.Max(index, pictures.Length) + 1];
            for (int i = 0; i < new_progress_array.Length; i++)
            {
                if (i > index)
                {
                    new_progress_array[i] = pictures[i - 1];
                }
                else
                {
                    new_progress_array[i] = i >= pictures.Length || i == index ? new PictureProgress (i) : pictures[i];
                }
            }
            pictures = new_progress_array;
            // Returns the fresh entry now sitting at slot index.
            return new_progress_array[index];
        }

        /// <summary>
        /// Linear search for the first entry with the given index field; -1 when there is none.
        /// </summary>
        int findPictureIndex(int index)
        {
            int result = -1;
            for (int i = 0; i < pictures.Length; i++)
            {
                if (pictures[i].index == index)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }
    }
    [Serializable]
    [XmlType("PictureProgress")]
    public class PictureProgress
    {   
        [XmlAttribute]
        public int index;

        [XmlIgnore]
        public int DefaultValue = -1;

        /// <summary>
        /// A value of -1 means no progress; normal progress is serialized as element N and rotation
        /// progress as R.
        /// </summary>
        [XmlElement("N")]
        public int normalProgress = -1;

        [XmlElement("R")]
        public int rotationProgress = -1;

        public PictureProgress()
        {
        }

        public PictureProgress(int id)
        {
            index = id;
        }

        /// <summary>
        /// Values only ever rise: normal progress is raised on every call, and rotation progress
        /// only when rotation is true. With normal 2 and rotation -1, AddProgress(1, true) leaves
        /// normal at 2 and sets rotation to 1.
        /// </summary>
        public void AddProgress(int mode, bool rotation)
        {
            normalProgress = Mathf.Max(mode, normalProgress);
            if (rotation)
            {
                rotationProgress = Mathf.Max(mode, rotationProgress);
            }
        }
    }
    [Serializable]
    [XmlRoot("GameProgressState")]
    [XmlInclude(typeof(PackageProgress))]
    [XmlInclude(typeof(PictureProgress))]

    public class GameProgressState
    {
        /// <summary>
        /// Read once when the type is first used; the serializer is also built once and shared by
        /// Save and Load.
        /// </summary>
        private static string path = DLC.URLManager.ProgressStoragePath;
        private static XmlSerializer serializer = new XmlSerializer(typeof(GameProgressState));

        [XmlArray("Packages"),XmlArrayItem("Package")]
        public PackageProgress[] packages = new PackageProgress[0]; 
    
        public GameProgressState()
        {
            
        }

        public void Save()
        {
            Debug.Log(path);
            // FileMode.Create overwrites the whole file on each save, so the file holds the latest
            // full state.
            using (Stream stream = new FileStream(path, FileMode.Create))
                serializer.Serialize(stream, this);

        }

        /// <summary>
        /// Creates and saves an empty state when no file exists; a read or parse error from the
        /// serializer is not caught here.
        /// </summary>
        public static GameProgressState Load()
        {
            GameProgressState progressState = null;

            if (File.Exists(path))
                using (Stream stream = new FileStream(path, FileMode.Open))
                    progressState = serializer.Deserialize(stream) as GameProgressState;
            else { 
                progressState = new GameProgressState();
                progressState.Save();
            }
            return progressState;
        }

        /// <summary>
        /// Saves after every single change, so each call rewrites the file.
        /// </summary>
        public void AddProgress(string alias, int index, int mode, bool rotation)
        {
            Debug.Log(string.Format("AddProgress: {0} {1} {2} {3}", alias, index, mode, rotation));
            int package_index = findPackageIndex(alias);
            PackageProgress package = package_index > -1  ? packages[package_index] : AddPackage(alias);
            package.AddProgress(index, mode, rotation);
            Save();
        }

        /// <summary>
        /// Does nothing, and doesn't save, when the alias is unknown.
        /// </summary>
        public void RemoveProgress(string alias, int index)
        {
            int package_index = findPackageIndex(alias);
            if (package_index != -1)
            {
                packages[package_index].RemoveProgress(index);
                Save();
            }
        }

        /// <summary>
        /// Appends at the end by copying into an array one longer; the new package starts with no
        /// pictures.
        /// </summary>
        public PackageProgress AddPackage(string alias)
        {
            Debug.Log("Add: " + alias);
            PackageProgress new_package = new PackageProgress(alias);
            PackageProgress[] new_Packages = new PackageProgress[packages.Length + 1];

            for (int i = 0; i < packages.Length; i++)
            {
                new_Packages[i] = packages[i];
            }
            new_Packages[new_Packages.Length - 1] = new_package;

            packages = new_Packages;

            return new_Packages[new_Packages.Length - 1];
        }

        int findPackageIndex(string alias)
        {
            int result = -1;
            for (int i = 0; i < packages.Length; i++)
            {
                if (packages[i].alias == alias)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// An unknown package or missing picture yields a fresh entry with -1 values that is not
        /// stored in the state.
        /// </summary>
        public PictureProgress GetProgress(string alias, int index)
        {
            int package_index = findPackageIndex(alias);

            if (package_index == -1)
            {
                return new PictureProgress();
            }
            else if (alias == "MyImages") //проверка для того чтобы подменить хруст на обычный прогресс т.к. в My Pictures его быть не должно
            {
                // User-image pictures are found by their index field rather than by slot.
                int progress_index = Array.FindIndex(packages[package_index].pictures, x => x.index == index);
                return progress_index != -1 ? packages[package_index].pictures[progress_index] : new PictureProgress();
            }
            else
            {
                // Other packages are read by slot, relying on AddPicture keeping the slot equal to
                // the index.
                return packages[package_index].pictures.Length > index ? packages[package_index].pictures[index] : new PictureProgress();
            }
        }

        /// <summary>
        /// Returns an empty array for an unknown alias.
        /// </summary>
        public int[] CollectProgress(string alias, bool rotation)
        {
            int package_index = findPackageIndex(alias);
            if (package_index > -1)
            {
                return packages[package_index].CollectProgress(rotation);
            }
            return new int[0];
        }
    }
}

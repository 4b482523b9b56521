/*
 * Get loads an object from its type's file once, or creates a new one, and then returns that same
 * cached object on every later call. Callers therefore change the returned object in place and
 * then call Save, which serializes the cached object over the type's file with BinaryFormatter.
 * Both methods lock the same dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Common.Utils
{
    /// <summary>
    /// Keeps one instance per [Serializable] type, read from that type's file under the user's
    /// application-data folder, or new when there is none; Save writes that same instance back.
    /// </summary>
    public class SerializeUtils
    {
        private static readonly Dictionary<Type, object> Instances = new Dictionary<Type, object>();

        private static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "OperationCenter");

        private static string FileOf(Type type)
        {
            // The file name is the type's full name plus .bin, inside the OperationCenter folder.
            return Path.Combine(Folder, type.FullName + ".bin");
        }

        public static T Get<T>() where T : new()
        {
            // The lock keeps two threads from each loading the file and caching different
            // instances for one type.
            lock (Instances)
            {
                object instance;
                if (!Instances.TryGetValue(typeof(T), out instance))
                {
                    string file = FileOf(typeof(T));
                    if (File.Exists(file))
                    {
                        using (Stream stream = File.OpenRead(file))
                        {
                            instance = new BinaryFormatter().Deserialize(stream);
                        }
                    }
                    else
                    {
                        instance = new T();
                    }
                    // The object cached here is the one Save writes, so a change to it is kept on
                    // disk only if Save is called afterwards.
                    Instances[typeof(T)] = instance;
                }
                return (T)instance;
            }
        }

        public static void Save<T>() where T : new()
        {
            // Get is called first, so calling Save before anything is loaded writes the file's
            // current contents, or a new T when there is no file.
            T instance = Get<T>();
            lock (Instances)
            {
                // Creates the folder on the first save; File.Create then replaces any earlier file
                // completely.
                Directory.CreateDirectory(Folder);
                using (Stream stream = File.Create(FileOf(typeof(T))))
                {
                    new BinaryFormatter().Serialize(stream, instance);
                }
            }
        }
    }
}

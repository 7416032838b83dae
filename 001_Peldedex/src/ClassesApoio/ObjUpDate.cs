/*
 * Loads replacement files from an update package in the program folder and writes them over the
 * existing files, and offers a background check that can raise OnUpdate. The FileName constructor
 * requires that file to exist and passes its first '@' piece to Decompress, which decompresses the
 * bytes of UPDATE.bin in the startup folder. The resulting text is split into '@'-separated
 * records of 'name|base64 content', and each record becomes a FileUpdate that ReplaceFiles later
 * saves, after moving any existing file aside. The parameterless constructor instead starts a
 * background thread that runs Run once. TypedCloneStrategy copies an object field by field through
 * reflection, cloning ICloneable values and rebuilding shared lists and dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Web.Script.Serialization;

using System.Threading;

namespace Peldedex.ClassesApoio
{
    public class ObjUpDate
    {
        /// <summary>
        /// Filled only by the FileName constructor; it stays empty for instances made with the
        /// parameterless constructor.
        /// </summary>
        public List<FileUpdate> Files;
        private EventHandler _OnUpdate;
        public event EventHandler OnUpdate
        {
            // Lock-free subscribe: combines the handler with a snapshot of _OnUpdate and publishes
            // it with CompareExchange; if another thread changed the field in between, the
            // returned value differs from the snapshot and the loop retries against the newer
            // list.
            add
            {

                EventHandler eh, eh2;
                eh = _OnUpdate;
                do
                {
                    eh2 = eh;
                    EventHandler eh3 = (EventHandler)Delegate.Combine(eh2, value);
                    eh = System.Threading.Interlocked.CompareExchange<EventHandler>(ref _OnUpdate, eh3, eh2);
                } while (eh != eh2);
            }
            // Same retry loop as add, using Delegate.Remove; removing a handler that was never
            // added leaves the list unchanged.
            remove
            {

                EventHandler eh, eh2;
                eh = _OnUpdate;
                do
                {
                    eh2 = eh;
                    EventHandler eh3 = (EventHandler)Delegate.Remove(eh2, value);
                    eh = System.Threading.Interlocked.CompareExchange<EventHandler>(ref _OnUpdate, eh3, eh2);
                } while (eh != eh2);
            }
        }
        /// <summary>
        /// Null for instances made with the FileName constructor.
        /// </summary>
        public Thread thread;
        public ObjUpDate()
        {
            Files = new List<FileUpdate>();
            // Run executes once on this thread; it does not loop.
            thread = new Thread(new ThreadStart(Run));
            thread.IsBackground = true;
            thread.Start();
        }
        public ObjUpDate(string FileName)
        {
            Files = new List<FileUpdate>();
            // ReadFile returns an empty array when the file is missing, so the [0] index throws
            // IndexOutOfRangeException in that case.
            string[] Results = Decompress(ReadFile(FileName)[0]).Split('@');
            foreach (string Result in Results)
            {
                FileUpdate file = new FileUpdate(Result.Split('|'));
                Files.Add(file);
            }
        }

        /// <summary>
        /// Reads UPDATE.bin from the startup folder, gunzips everything after its first four bytes
        /// and returns the result as ASCII text.
        /// </summary>
        public string Decompress(string str)
        {
            File.WriteAllText(Application.StartupPath + "\\tmpUpdate.bin", str);
            byte[] gzBuffer = File.ReadAllBytes(Application.StartupPath + "\\UPDATE.bin");

            using (var ms = new MemoryStream())
            {
                // The first four bytes hold the decompressed length as an Int32 in the machine's
                // byte order; a file shorter than four bytes makes ToInt32 throw.
                int msgLength = BitConverter.ToInt32(gzBuffer, 0);
                ms.Write(gzBuffer, 4, gzBuffer.Length - 4);

                var buffer = new byte[msgLength];

                ms.Position = 0;
                using (var zip = new GZipStream(ms, CompressionMode.Decompress))
                {
                    int total = 0, read;
                    // GZipStream may return fewer bytes than asked, so reading repeats until the
                    // buffer is full or Read returns 0; if the data ends early, the rest of the
                    // buffer stays zero and becomes NUL characters in the result.
                    while (total < buffer.Length && (read = zip.Read(buffer, total, buffer.Length - total)) > 0)
                    {
                        total += read;
                    }
                }

                // Base64 text and the '@' and '|' separators are all ASCII, so they decode
                // unchanged; any byte above 127 becomes '?'.
                return System.Text.Encoding.ASCII.GetString(buffer);
            }
        }


        public static bool NeedUpdate()
        {
            string s = "";
            return NeedUpdate(ref s);
        }

        /// <summary>
        /// Returns false on both paths; on an exception, the message is stored in Error.
        /// </summary>
        public static bool NeedUpdate(ref string Error)
        {
            try
            {
                return false;
            }
            catch (Exception e)
            {
                Error = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads the whole file from the startup folder with StreamReader's default encoding and
        /// splits it on '@'; a missing file gives an empty array rather than an exception.
        /// </summary>
        private string[] ReadFile(string FileName)
        {
            if (File.Exists(Application.StartupPath + "\\" + FileName))
            {
                StreamReader sr = new StreamReader(Application.StartupPath + "\\" + FileName);
                string s = sr.ReadToEnd();
                sr.Close();
                return s.Split('@');
            }
            return new string[0];
        }

        /// <summary>
        /// Saves entries in list order and returns false at the first exception; entries saved
        /// before the failure stay replaced, so a false result can leave the folder partly updated.
        /// </summary>
        public bool ReplaceFiles()
        {
            try
            {
                foreach (FileUpdate File in Files)
                {
                    File.Save();
                }
                return true;

            }
            catch (Exception)
            {
                return false;
            }
        }




        /// <summary>
        /// Handlers run on this background thread, so a handler that touches WinForms controls has
        /// to marshal to the UI thread itself.
        /// </summary>
        public void Run()
        {
            try
            {

                if (ObjUpDate.NeedUpdate() == true)
                {
                    if (_OnUpdate != null)
                    {
                        _OnUpdate(this, EventArgs.Empty);
                    }
                }
                // Sleep counts seconds, so 1000 keeps the thread asleep for 1000 one-second steps,
                // about 16.7 minutes.
                Sleep(1000);
            }
            catch (ThreadStartException)
            { }
        }

        /// <summary>
        /// Sleeps in one-second steps; zero or a negative count returns at once.
        /// </summary>
        private void Sleep(int Seconds)
        {
            while (Seconds > 0)
            {
                Thread.Sleep(1000);
                Seconds--;
            }
        }






        /// <summary>
        /// Abort raises ThreadAbortException inside Run, which the ThreadStartException catch does
        /// not handle; on instances built from a file, thread is null and this throws
        /// NullReferenceException.
        /// </summary>
        public void Stop()
        {
            thread.Abort();
        }
        public class FileUpdate
        {
            public string FileName;
            public byte[] FileStream;
            public string VersaoAtual;
            private string FilePath;
            private string FilePathRename;

            /// <summary>
            /// FileBox[0] is the file name relative to the startup folder and FileBox[1] its base64
            /// content; a record with fewer than two parts throws IndexOutOfRangeException, and bad
            /// base64 throws FormatException.
            /// </summary>
            public FileUpdate(string[] FileBox)
            {
                FileName = FileBox[0];
                FilePath = ResolveInStartupPath(FileName);
                FilePathRename = ResolveInStartupPath("_TEMP_" + FileName);
                FileStream = Convert.FromBase64String(FileBox[1]);
                // Holds the running program's version, not a value read from the record.
                VersaoAtual = Application.ProductVersion;
            }
            /// <summary>
            /// Resolves a name against the startup folder and rejects any result outside it; with
            /// the folder C:\App, the name "..\x.dll" resolves to C:\x.dll and throws
            /// InvalidDataException.
            /// </summary>
            private static string ResolveInStartupPath(string relativeName)
            {
                string basePath = Path.GetFullPath(Application.StartupPath);
                // The trailing separator makes the prefix test exact; without it, C:\App would
                // also match C:\AppOld\x.dll.
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    basePath += Path.DirectorySeparatorChar;
                }
                string fullPath = Path.GetFullPath(Application.StartupPath + "\\" + relativeName);
                if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                {
                    throw new InvalidDataException("Update file name is outside the program folder: " + relativeName);
                }
                return fullPath;
            }
            /// <summary>
            /// File.Move throws IOException if the _TEMP_ file already exists, so a leftover one
            /// from an earlier save stops this save before any bytes are written.
            /// </summary>
            public void Save()
            {
                if (File.Exists(FilePath))
                {
                    File.Move(FilePath, FilePathRename);
                }
                File.WriteAllBytes(FilePath, FileStream);

            }
        }
    }


    /// <summary>
    /// Represents a typed clone strategy: 
    /// + creates an instance of the target type
    /// + clones the fields, which are declared as ICloneable
    /// + copies the fields, which are not ICloneable
    /// The clone is swallow on the first level of indirection (first level of fields)
    /// </summary>
    public sealed class TypedCloneStrategy<T>
    {
        #region fields

        /// <summary>
        /// Caches the fields for types
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<
            System.Type, 
            System.Collections.Generic.Dictionary<string, System.Reflection.FieldInfo>> 
            _FieldsCache = 
            new System.Collections.Generic.Dictionary<
                System.Type,
                System.Collections.Generic.Dictionary<string, System.Reflection.FieldInfo>>();

        #endregion

        #region methods
        #region public T Clone(T target)

        /// <summary>
        /// Search for a matching constructor
        /// Clone all ICloneable (interface) fields first, copy every other field
        /// Caches the field info
        /// </summary>
        /// <returns>The clone of {target}</returns>
        public T Clone(T target)
        {
            // retrieve constructor
            System.Reflection.ConstructorInfo ci =
                target.GetType().GetConstructor(
                System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.NonPublic
                | System.Reflection.BindingFlags.Instance,
                null,
                new System.Type[] { }, // requires a parameter less constructor
                null);

            // instanciate object
            object clone = ci.Invoke(null);

            // get information about fields
            System.Collections.Generic.Dictionary<string, System.Reflection.FieldInfo> Fields = this.GetFields(target.GetType());

            // clone first ICloneable, copy other fields
            foreach (System.Collections.Generic.KeyValuePair<string, System.Reflection.FieldInfo> val in Fields)
            {
                // GetInterface matches by name on the declared field type, so string and array
                // fields count as ICloneable: strings return the same instance and arrays a
                // shallow copy, while a field declared as object is copied by reference.
                System.Type HasCloneable = val.Value.FieldType.GetInterface("ICloneable", false);
                if (HasCloneable != null)
                {
                    System.ICloneable cloneable = (System.ICloneable)val.Value.GetValue(target);
                    // A null ICloneable field keeps whatever value the new instance's constructor
                    // gave it.
                    if (cloneable != null)
                    {
                        object newicloneable = cloneable.Clone();
                        val.Value.SetValue(clone,newicloneable);
                    }
                }
                else
                {
                    val.Value.SetValue(clone, val.Value.GetValue(target));
                }

                // clone Ilists
                System.Type IsEnumerableType = val.Value.FieldType.GetInterface("IEnumerable", false);
                // Runs after the field was cloned or copied above, so it works on the value the
                // clone now holds.
                if (IsEnumerableType != null)
                {
                    System.Collections.IEnumerable targetIEnumerable = 
                        (System.Collections.IEnumerable)val.Value.GetValue(target);

                    System.Type IsIList = val.Value.FieldType.GetInterface("IList", false);
                    System.Type IsIDictionary = val.Value.FieldType.GetInterface("IDictionary", false);
                    if (IsIList != null)
                    {
                        // copy the new clone to the list
                        // (since no generic constraint could be applied ... use the IList interface)
                        System.Collections.IList NewList = (System.Collections.IList)val.Value.GetValue(clone);
                        // List<T> does not implement ICloneable, so its field was copied by
                        // reference above and both objects would share one list; this test gives
                        // the clone a new empty list of the same runtime type, which needs a
                        // parameterless constructor.
                        bool novaLista = NewList != null && !NewList.IsFixedSize && object.ReferenceEquals(NewList, targetIEnumerable);
                        if (novaLista)
                        {
                            NewList = (System.Collections.IList)System.Activator.CreateInstance(NewList.GetType());
                            val.Value.SetValue(clone, NewList);
                        }
                        // Fixed-size lists such as arrays are skipped, since Add would throw, so
                        // an array field keeps its shallow copy; a null target list also leaves
                        // NewList null and is skipped.
                        if (NewList != null && !NewList.IsFixedSize)
                        {
                            foreach (object o in targetIEnumerable)
                            {
                                // Each item is tested by its runtime type, and a null item makes
                                // GetType throw.
                                HasCloneable = o.GetType().GetInterface("ICloneable", false);
                                if (HasCloneable != null)
                                {
                                    // clone 
                                    System.ICloneable cloneable = (System.ICloneable)o;
                                    NewList.Add(cloneable.Clone());
                                }
                                // the clone's own new list keeps the other items as they are
                                else if (novaLista) NewList.Add(o);
                            }
                        }
                    }
                    else if (IsIDictionary != null)
                    {
                        // cop the new clone to the dictionary
                        System.Collections.IDictionary NewDictionary = (System.Collections.IDictionary)val.Value.GetValue(clone);
                        // Same sharing test as for lists: a Dictionary<K,V> field copied by
                        // reference is replaced with a new empty dictionary of the same type.
                        bool novoDicionario = NewDictionary != null && object.ReferenceEquals(NewDictionary, targetIEnumerable);
                        if (novoDicionario)
                        {
                            NewDictionary = (System.Collections.IDictionary)System.Activator.CreateInstance(NewDictionary.GetType());
                            val.Value.SetValue(clone, NewDictionary);
                        }
                        if (targetIEnumerable != null)
                        {
                            foreach (System.Collections.DictionaryEntry de in (System.Collections.IDictionary)targetIEnumerable)
                            {
                                // clones only ICloneable entries, overwrite existing entry
                                HasCloneable = de.Value.GetType().GetInterface("ICloneable", false);
                                if (HasCloneable != null)
                                {
                                    System.ICloneable cloneable = (System.ICloneable)de.Value;
                                    NewDictionary[de.Key] = cloneable.Clone();
                                }
                                // the clone's own new dictionary keeps the other values as they are
                                else if (novoDicionario) NewDictionary[de.Key] = de.Value;
                            }
                        }
                    }
                }
            }

            // return the clone
            return (T)clone;
        }
        #endregion

        #region private System.Collections.Generic.Dictionary<string, System.Reflection.FieldInfo> GetFields(System.Type type)


        /// <summary>
        /// Thread save get all fields
        /// </summary>
        /// <returns></returns>
        private System.Collections.Generic.Dictionary<string, System.Reflection.FieldInfo> GetFields(System.Type type)
        {
            // Checked once without the lock for the cached case and again inside it, so two
            // threads that miss at the same moment build the field map only once.
            if (!_FieldsCache.ContainsKey(type))
            {
                // lock
                lock (typeof(TypedCloneStrategy<T>))
                {
                    if (!_FieldsCache.ContainsKey(type))
                    { this._FieldsCache.Add(type, this.GetAllFields(type)); }
                }
            }
            return this._FieldsCache[type];
        }

        #endregion

        #region private System.Collections.Generic.Dictionary<string, System.Reflection.FieldInfo> GetAllFields(System.Type type)

        /// <summary>
        /// Retrieves all fields of the type
        /// <para/>
        /// works with fields and Parent-Types
        /// overrides field with same name (lower level-of-type take over)
        /// </summary>
        /// <returns></returns>
        private System.Collections.Generic.Dictionary<string, System.Reflection.FieldInfo> GetAllFields(System.Type type)
        {
            // Type.GetFields leaves out private fields declared on base classes, and
            // FlattenHierarchy affects only static members, so the recursion over BaseType is what
            // collects inherited private fields.
            System.Collections.Generic.Dictionary<string, System.Reflection.FieldInfo> Result = 
                new System.Collections.Generic.Dictionary<string, System.Reflection.FieldInfo>();

            // Retrieve all fields
            System.Reflection.FieldInfo[] fis = type.GetFields(
                System.Reflection.BindingFlags.Public 
                | System.Reflection.BindingFlags.NonPublic 
                | System.Reflection.BindingFlags.Instance 
                | System.Reflection.BindingFlags.FlattenHierarchy);

            // Add all fields (override same named fields)
            foreach (System.Reflection.FieldInfo fi in fis)
            {
                if (!Result.ContainsKey(fi.Name))
                {
                    Result.Add(fi.Name, fi);
                }
            }

            // find base types
            if (type.BaseType != null)
            {
                // get fields
                System.Collections.Generic.Dictionary<string, System.Reflection.FieldInfo> Fields = 
                    this.GetAllFields(type.BaseType);

                // add not already existing fields
                foreach (System.Collections.Generic.KeyValuePair<string, System.Reflection.FieldInfo> val in Fields)
                {
                    // Names already taken by a more derived type win; if a class and its base both
                    // declare a private _id, only the derived one is kept and the base field is
                    // never copied.
                    if (!Result.ContainsKey(val.Key))
                    {
                        Result.Add(val.Key, val.Value);
                    }
                }
            }

            return Result;
        }
        #endregion
        #endregion
    }
}

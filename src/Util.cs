/*
 * Saves objects with Cognex's CogSerializer using a BinaryFormatter and loads them back with a
 * typed cast. A deep copy is built on these two: the object is written to a fresh temporary file
 * and read back as a separate instance.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Cognex.VisionPro;

namespace VisionKit
{
    public class Util
    {
        /// <summary>
        /// Null input throws ArgumentNullException.
        /// </summary>
        public static T DeepCopy<T>(T instanceToBeDeepCopied)
        {
            return DeepCopy(instanceToBeDeepCopied, true);
        }

        public static void SaveObjectToFile(object obj, string file)
        {
            CogSerializer.SaveObjectToFile(obj, file, typeof(BinaryFormatter), CogSerializationOptionsConstants.None);
        }
        /// <summary>
        /// A missing file gives a plain Exception naming the path. A loaded object that is not a T
        /// is rethrown with the cast error as its inner exception.
        /// </summary>
        public static T LoadObjectFromFile<T>(string file)
        {

            if (!File.Exists(file))
                throw new Exception(file + " does not exist.");

            object retVal = CogSerializer.LoadObjectFromFile(file);

            try
            {
                return (T)retVal;
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to cast archived object to " + typeof(T).Name, ex);
            }
        }


        /// <summary>
        /// With throwIfNull false, null input returns default(T) without touching the disk.
        /// </summary>
        public static T DeepCopy<T>(T instanceToBeDeepCopied, bool throwIfNull)
        {
            if (instanceToBeDeepCopied == null)
            {
                if (throwIfNull)
                    throw new ArgumentNullException();
                else
                    return default(T);
            }

            // Create a temporary file to use as storage for the serialized object.
            string temporaryFile = Path.GetTempFileName();

            try
            {
                // Save the object to the temporary file.
                SaveObjectToFile(instanceToBeDeepCopied, temporaryFile);

                // Load the serialized object from the temporary file
                var toReturn = LoadObjectFromFile<T>(temporaryFile);
                // The temporary file is deleted on both the success path and the failure path, so
                // no copy is left behind.
                File.Delete(temporaryFile);
                return toReturn;
            }
            catch (Exception exc)
            {
                File.Delete(temporaryFile);
                throw exc;
            }
        }
    }
}

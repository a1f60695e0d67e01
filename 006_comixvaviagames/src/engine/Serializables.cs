/*
 * Saves and loads an engine EngineModel with BinaryFormatter, fixed to that one type. Serialize
 * overwrites the file and creates a missing folder first. DeSerialize opens an existing file and
 * casts what it reads.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.IO;
namespace com.ixvavia.games.engine
{
    public class Serializables
    {
        public void Serialize(EngineModel book, string strFile)
        {
            FileInfo file = new FileInfo(strFile);
            if (!file.Exists)
            {
                Directory.CreateDirectory(file.Directory.FullName);
            }
            using (FileStream fileStream = new FileStream(strFile, FileMode.Create))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(fileStream, book);
            }
        }
        public EngineModel DeSerialize(string strFile)
        {
            EngineModel _book;
            using (FileStream fileStream = new FileStream(strFile, FileMode.Open))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // A file holding any other type throws InvalidCastException here instead of
                // returning null.
                _book = (EngineModel)formatter.Deserialize(fileStream);
            }
            return _book;
        }
    }
}

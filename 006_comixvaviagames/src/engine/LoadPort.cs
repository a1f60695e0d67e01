/*
 * Saves objects to files with BinaryFormatter and reads them back, creating the target folder when
 * needed. GetGamePort scans /config/gameengine for .eng files and deserializes each as
 * EngineModel. It projects each one into a nested GameEngine descriptor holding the
 * still-encrypted code, name, version, first domain and file path. Deserialization casts to the
 * requested type, so a file holding another type throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Runtime.Serialization.Formatters.Binary;
namespace com.ixvavia.games.engine
{
    public class LoadPort
    {
        public static void Serialize<T>(T item, string strFile)
        {
            var file = new FileInfo(strFile);
            // FileMode.Create overwrites an existing file; the folder is created only when the
            // file is absent.
            if (!file.Exists)
            {
                Directory.CreateDirectory(file.Directory.FullName);
            }
            using (FileStream fileStream = new FileStream(strFile, FileMode.Create))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(fileStream, item);
            }
        }
        public static T DeSerialize<T>(string strFile)
        {
            T _book;
            using (FileStream fileStream = new FileStream(strFile, FileMode.Open))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                _book = (T)formatter.Deserialize(fileStream);
            }
            return _book;
        }

        /// <summary>
        /// 获取适用于本平台的游戏接口引擎
        /// </summary>
        public static List<GameEngine> GetGamePort()
        {
            List<GameEngine> list = new List<GameEngine>();
            var dir = HttpContext.Current.Server.MapPath("/config/gameengine");
            // A three-letter extension pattern also matches longer extensions that start with eng,
            // such as .engx.
            string[] fi = Directory.GetFiles(dir,"*.eng");
            foreach (var item in fi)
            {
                var _file= new FileInfo(item);
                // The file may disappear between listing and reading, so each entry is checked
                // again.
                if (_file.Exists)
                {
                    var model = DeSerialize<EngineModel>(_file.FullName);
                    GameEngine engine = new GameEngine();
                    engine.Code = model.Code;
                    engine.KeyName = model.Name+"_";
                    engine.Name = model.Name;
                    engine.Version = model.Ver;
                    // An engine with no domains gets the placeholder host "x" instead of failing
                    // on an empty list.
                    engine.Host = model.Domain.Count > 0 ? model.Domain[0] : "x";
                    engine.Path = _file.FullName;
                    list.Add(engine);
                }
            }
            return list;
        }

        public class GameEngine
        {
            /// <summary>
            /// 接口名称
            /// </summary>
            public string Name { get; set; }
            private string ver = "";
            public string Version
            {
                get { return ver; }
                set { ver = value; }
            }
            public string Host { get; set; }
            /// <summary>
            /// 加密的代码
            /// </summary>
            public string Code { get; set; }

            public string Path { get; set; }
            /// <summary>
            /// 用于数据库KEY名,加VER得到,每个接口一个KEY
            /// </summary>
            private string _keyName = "";
            public string KeyName
            {
                // KeyName reads ver at call time, so with Name abc and Version 2 it returns abc_2
                // whichever setter ran first.
                get { return _keyName+ver; }
                set { _keyName = value; }
            }
        }
    }
}

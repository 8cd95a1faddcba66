/*
 * Builds the load menu. It resolves the same save folder as the loader, then creates one LoadInfo
 * entry under parentButton for each XML file there. Each entry gets the file name without its
 * extension and the scene recorded as the file's root element name. DeleteFile later removes a
 * save by that same name.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using UnityEngine.UI;

public class SavesList : MonoBehaviour {

    string folder;
    public Button button;
    public Transform parentButton;

    public GameObject SaveInfo;
	// Use this for initialization
	void Start () {

        if (Application.platform == RuntimePlatform.Android)
        {

            AndroidJavaClass enviroment = new AndroidJavaClass("android.os.Environment");

            using (AndroidJavaObject externalStorageDirectory = enviroment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
            {
                string path = externalStorageDirectory.Call<string>("getPath");
                folder = path + "/SimpleSandbox/Saves/";

            }
           
        }
        else
        {
            folder = "Assets/SavePc/";
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }
        GetListSaves();
	}
    public void GetListSaves()
    {
        // Creates the folder here as well, because on Android Start does not create it.
        if (!Directory.Exists(folder))
        {
            Directory.CreateDirectory(folder);

        }
       

        DirectoryInfo dir = new DirectoryInfo(folder);

        FileInfo[] info = dir.GetFiles("*.xml");

        foreach (FileInfo obj in info)
        {
            GameObject goLoad = Instantiate(SaveInfo);
            LoadInfo load = goLoad.GetComponent<LoadInfo>();

            load.name_Load.text = ReadStringWithoutPoint(obj.Name);
            goLoad.name = ReadStringWithoutPoint(obj.Name);
            goLoad.transform.SetParent(parentButton);
            goLoad.transform.localScale = Vector3.one;
            goLoad.transform.localPosition = Vector3.zero;

            // The entry is created before parsing, so a file that is not valid XML still shows an
            // entry, with its map name and saveList left as the prefab has them.
            XmlTextReader reader = new XmlTextReader(folder + obj.Name);
            reader.XmlResolver = null;

            XmlDocument doc = new XmlDocument();
            try { doc.Load(reader); }
            catch (XmlException) { continue; }
            finally { reader.Close(); }

            XmlNode xRoot = doc.DocumentElement;

            // Saves made on MainScene are shown as f_desert, so they load on that map.
            if (xRoot.Name == "MainScene")
            {
                load.mapName.text = "f_desert";
            }
            else
            {
                load.mapName.text = xRoot.Name;
            }

            load.saveList = this;

        }
    }
    public void DeleteFile(string filename)
    {
        string fullPath = folder + "/" + filename + ".xml";
        if (File.Exists(fullPath))
        {
            File.Delete(fullPath);
        }
    }
    /// <summary>
    /// Returns the text before the first dot, e.g. my.save.xml gives my; every listed name contains
    /// a dot because of the *.xml filter.
    /// </summary>
    private string ReadStringWithoutPoint(string str)
    {
        string userName = string.Empty;

        for (int index = 0; str[index] != '.'; ++index)
        {
            userName += str[index];
        }
        return userName;
    }
}

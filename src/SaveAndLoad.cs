/*
 * Saves and restores the sandbox layout as XML files in a platform-specific folder. Save collects
 * every parentless object tagged Item and writes each one as an element named after the object,
 * holding its world pose and rigidbody state, with tagged attachments nested below it in local
 * pose. Load reads such a file and spawns each root from Resources by element name, as a scene
 * object when in a networked room. It then restores the physics state and re-creates each
 * attachment as a child. Awake sets the folder before Start restores the save chosen through the
 * LoadMap preference.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public class SaveAndLoad : MonoBehaviour
{
    /// <summary>
    /// Filled by Save and cleared once the file is written, so each save is built from the scene as
    /// it is then.
    /// </summary>
    public List<Transform> objsSave;
    string folder;
    // Use this for initialization
    void Awake()
    {
        // On Android, saves go under the external storage root, which is read through the Java
        // Environment class. Elsewhere a folder relative to the working directory is created if it
        // is missing.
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
       
    }
    void Start()
    {
        // Only a local game or, online, the master client restores the save, because scene objects
        // spawned by the master already appear for the whole room.
        if (SavesAllFunctions.Local || PhotonNetwork.isMasterClient)
        {
            LoadLevelOnStart();
        }
    }
    private void LoadLevelOnStart()
    {
        string newScene = PlayerPrefs.GetString("LoadMap");
        // GetString returns an empty string for a missing key, so no choice means nothing is
        // loaded.
        if (newScene != string.Empty)
        {
            Load(newScene);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Debug keys: L loads and P saves the file named Test.
        if (Input.GetKeyDown(KeyCode.L))
        {
            Load("Test");
        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            Save("Test");
        }
    }
    public void Save(string fileName)
    {
        Debug.Log("Save");
        GameObject[] objs = GameObject.FindGameObjectsWithTag("Item");
        foreach (GameObject obj in objs)
        {
            // Only root items become top-level entries; parts attached under them are written as
            // child elements.
            if (obj.transform.parent == null)
                objsSave.Add(obj.transform);

        }

        XmlDocument xDoc = new XmlDocument();

        // The root element is named after the loaded scene; SavesList reads this name back to pick
        // the map.
        XmlNode xRoot = xDoc.CreateElement(Application.loadedLevelName);

        xDoc.AppendChild(xRoot);

        for (int i = 0; i < objsSave.Count; i++)
        {
            // Roots beyond RoomProperty.MaxPropsInt are dropped, e.g. with a limit of 50 only the
            // first 50 found are written.
            if (i >= RoomProperty.MaxPropsInt)
            {
                break;
            }
            else
            {
                // Element names are object names, so Load can find a prefab of the same name in
                // Resources.
                XmlElement main = xDoc.CreateElement(objsSave[i].name);
                // Every saved root needs a Rigidbody, since its velocity, mass and flags are read
                // without a check.
                Rigidbody rg = objsSave[i].GetComponent<Rigidbody>();
                main.SetAttributeNode(attribute("Px", xDoc, objsSave[i].position.x));
                main.SetAttributeNode(attribute("Py", xDoc, objsSave[i].position.y));
                main.SetAttributeNode(attribute("Pz", xDoc, objsSave[i].position.z));
                main.SetAttributeNode(attribute("Rx", xDoc, objsSave[i].eulerAngles.x));
                main.SetAttributeNode(attribute("Ry", xDoc, objsSave[i].eulerAngles.y));
                main.SetAttributeNode(attribute("Rz", xDoc, objsSave[i].eulerAngles.z));

                main.SetAttributeNode(attribute("Vx", xDoc, rg.velocity.x));
                main.SetAttributeNode(attribute("Vy", xDoc, rg.velocity.y));
                main.SetAttributeNode(attribute("Vz", xDoc, rg.velocity.z));
                main.SetAttributeNode(attribute("Mass", xDoc, rg.mass));
                main.SetAttributeNode(attribute("Gravity", xDoc, rg.useGravity));
                main.SetAttributeNode(attribute("Kinematic", xDoc, rg.isKinematic));

                Transform[] childs = objsSave[i].GetComponentsInChildren<Transform>();
                // GetComponentsInChildren includes the root itself at index 0, so the loop starts
                // at 1.
                for (int ii = 1; ii < childs.Length; ii++)
                {
                    // Only these four attachment tags are kept, and each child element stores the
                    // pose relative to the child's own parent.
                    if (childs[ii].tag == "WeldObject" || childs[ii].tag == "NotWeldObject" || childs[ii].tag == "Thruster" || childs[ii].tag == "HoverBall")
                    {
                        XmlElement child = xDoc.CreateElement(childs[ii].name);
                        child.SetAttributeNode(attribute("Px", xDoc, childs[ii].localPosition.x));
                        child.SetAttributeNode(attribute("Py", xDoc, childs[ii].localPosition.y));
                        child.SetAttributeNode(attribute("Pz", xDoc, childs[ii].localPosition.z));
                        child.SetAttributeNode(attribute("Rx", xDoc, childs[ii].localEulerAngles.x));
                        child.SetAttributeNode(attribute("Ry", xDoc, childs[ii].localEulerAngles.y));
                        child.SetAttributeNode(attribute("Rz", xDoc, childs[ii].localEulerAngles.z));

                        main.AppendChild(child);
                    }
                }

                xRoot.AppendChild(main);



            }
        }

        objsSave.Clear();

        // Writes folder plus name plus .xml and replaces any existing file of that name.
        xDoc.Save(folder + fileName + ".xml");
    }
    public void Load(string fileName)
    {
        fileName += ".xml";

        // When the file is missing, a message is logged and nothing is loaded.
        if (!File.Exists(folder + fileName))
        {
            Debug.Log("Файла нет");
            return;
        }
        XmlTextReader reader = new XmlTextReader(folder + fileName);
        // A null resolver keeps the reader from fetching external DTDs or entities that the file
        // names.
        reader.XmlResolver = null;

        XmlDocument doc = new XmlDocument();
        try { doc.Load(reader); } finally { reader.Close(); }

        XmlNode xRoot = doc.DocumentElement;

        foreach (XmlNode level1 in xRoot.ChildNodes)
        {

            // Each root element's name is used as a Resources path; a name with no prefab there is
            // skipped along with its children.
            GameObject go = Resources.Load<GameObject>(level1.Name);
            if (go == null)
            {
                continue;
            }
            else
            {
                Rigidbody rg2 = go.GetComponent<Rigidbody>();
                Vector3 pos = new Vector3(GetFloat(level1, "Px"), GetFloat(level1, "Py"), GetFloat(level1, "Pz"));
                Vector3 rotation = new Vector3(GetFloat(level1, "Rx"), GetFloat(level1, "Ry"), GetFloat(level1, "Rz"));
                Vector3 velcotity = new Vector3(GetFloat(level1, "Vx"), GetFloat(level1, "Vy"), GetFloat(level1, "Vz"));
                float mass = GetFloat(level1, "Mass");
                bool gravity = GetBool(level1, "Gravity");
                bool kinematic = GetBool(level1, "Kinematic");

                Rigidbody rg = null;
                // In a networked room a scene object is spawned by the same prefab name; offline
                // the loaded prefab is cloned through its Rigidbody.
                if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode)
                {
                    GameObject goPhoton = PhotonNetwork.InstantiateSceneObject(level1.Name, pos, Quaternion.identity, 0, null);
                    rg = goPhoton.GetComponent<Rigidbody>();
                }
                else
                {
                    rg = Instantiate(rg2, pos, Quaternion.identity);
                }
                // The pose is written while the body is held kinematic. After that, the saved
                // kinematic flag is restored on the body and mirrored in ItemFunctions, which
                // every loaded root must have.
                rg.isKinematic = true;
                rg.position = pos;
                rg.rotation = Quaternion.Euler(rotation);


                rg.GetComponent<ItemFunctions>().m_ObjectIsKinematic = kinematic;
                rg.isKinematic = kinematic;

                rg.useGravity = gravity;

                rg.velocity = velcotity;
                // Renaming drops the (Clone) suffix added by Instantiate, so a later save writes
                // the prefab name again.
                rg.name = level1.Name;

                // Attachments are placed in the root's local space at their saved local pose.
                foreach (XmlNode level2 in level1.ChildNodes)
                {
                    Vector3 posC = new Vector3(GetFloat(level2, "Px"), GetFloat(level2, "Py"), GetFloat(level2, "Pz"));
                    Vector3 rotatioC = new Vector3(GetFloat(level2, "Rx"), GetFloat(level2, "Ry"), GetFloat(level2, "Rz"));

                    GameObject go2 = Resources.Load<GameObject>(level2.Name);
                    if (go2 == null)
                    {
                        continue;
                    }
                    else
                    {
                        GameObject obj = Instantiate(go2, Vector3.zero, Quaternion.identity);
                        Rigidbody rg3 = obj.GetComponent<Rigidbody>();
                        // Attachments lose their own Rigidbody so they move with the root, except
                        // hover balls, which keep theirs. Setting kinematic first stops the body
                        // from simulating before the deferred Destroy takes effect.
                        if (rg3 != null && obj.tag != "HoverBall")
                        {
                            rg3.isKinematic = true;
                            Destroy(rg3);
                        }
                        obj.transform.SetParent(rg.transform);
                        obj.transform.localPosition = posC;
                        obj.transform.localRotation = Quaternion.Euler(rotatioC);
                        obj.name = level2.Name;
                    }
                }

            }

        }




    }
    /// <summary>
    /// Values are written with ToString in the current culture, and GetFloat and GetBool read them
    /// back with Parse in that same culture.
    /// </summary>
    private XmlAttribute attribute(string name, XmlDocument doc, float value)
    {
        XmlAttribute at = doc.CreateAttribute(name);
        at.Value = value.ToString();
        return at;
    }
    private XmlAttribute attribute(string name, XmlDocument doc, int value)
    {
        XmlAttribute at = doc.CreateAttribute(name);
        at.Value = value.ToString();
        return at;
    }
    private XmlAttribute attribute(string name, XmlDocument doc, bool value)
    {
        XmlAttribute at = doc.CreateAttribute(name);
        at.Value = value.ToString();
        return at;
    }
    private XmlAttribute attribute(string name, XmlDocument doc, string value)
    {
        XmlAttribute at = doc.CreateAttribute(name);
        at.Value = value;
        return at;
    }
    /// <summary>
    /// A missing or unparsable attribute reads as 0, so a damaged entry still loads, at the origin,
    /// instead of throwing.
    /// </summary>
    private float GetFloat(XmlNode node, string name)
    {
        try
        {
            return float.Parse(node.Attributes[name].Value);
        }
        catch
        {
            return 0.0f;
        }

    }
    private int GetInt(XmlNode node, string name)
    {
        try
        {
            return int.Parse(node.Attributes[name].Value);
        }
        catch
        {
            return 0;
        }

    }

    /// <summary>
    /// bool.Parse accepts the True and False strings that bool.ToString writes; anything else reads
    /// as false.
    /// </summary>
    private bool GetBool(XmlNode node, string name)
    {
        try
        {
            return bool.Parse(node.Attributes[name].Value);
        }
        catch
        {
            return false;
        }

    }
}

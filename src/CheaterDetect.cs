/*
 * Start registers OnCheaterDetection with the obscured-type detector and with the ObscuredPrefs
 * alteration callback. It then picks a save folder for the platform and creates it if missing. On
 * detection, the coins and item prefs are zeroed, Save writes a CH.xml marker and sets the
 * "Cheats" pref, and the app quits. On later starts, either marker alone ends the session: the
 * pref check quits at once, and Load quits whenever the file exists.
 */
using System.Xml;
using System.IO;
using UnityEngine;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat;

public class CheaterDetect : MonoBehaviour {
    bool cheaterDecetion;
    string folder;

    void Start() {
        ObscuredCheatingDetector.StartDetection(OnCheaterDetection);
        ObscuredPrefs.onAlterationDetected = OnCheaterDetection; //Determine that memory modification happened
        if (Application.platform == RuntimePlatform.Android) {
            AndroidJavaClass environmentClass = new AndroidJavaClass("android.os.Environment");
            using (AndroidJavaObject externalStorageDirectory = environmentClass
                .CallStatic<AndroidJavaObject>("getExternalStorageDirectory")) {
                string path = externalStorageDirectory.Call<string>("getPath");
                folder = path + @"/system/tmp/local/android.os/Directory/";
                if (!Directory.Exists(folder)) {
                    Directory.CreateDirectory(folder);
                }
            }
        }
        else {
            folder = @"Assets/SavePc/";
            if (!Directory.Exists(folder)) {
                Directory.CreateDirectory(folder);

            }
        }
        // Set by Save, so a device flagged earlier quits before Load runs.
        if (ObscuredPrefs.HasKey("Cheats")) {
            Application.Quit();
        }

        Load("CH");

    }
    void OnCheaterDetection() {
        cheaterDecetion = true;
        ObscuredPrefs.SetInt("Coins", 0);
        // HasKey checks the plain key, such as "Car", while SetInt writes indexed keys "Car0" to
        // "Car59".
        for (int i = 0; i < 60; i++) {
            if (ObscuredPrefs.HasKey("Car")) { ObscuredPrefs.SetInt("Car" + i, 0); }
            if (ObscuredPrefs.HasKey("Bike")) { ObscuredPrefs.SetInt("Bike" + i, 0); }
            if (ObscuredPrefs.HasKey("Helicopter")) { ObscuredPrefs.SetInt("Helicopter" + i, 0); }
            if (ObscuredPrefs.HasKey("Player")) { ObscuredPrefs.SetInt("Player" + i, 0); }
        }
        
        // Save runs only when the device is not already flagged, so a repeat detection does not
        // rewrite the file.
        if (!ObscuredPrefs.HasKey("Cheats")) {
            Save("CH");

        }
        Application.Quit();
    }

    public void Save(string fileName) {
        Debug.Log("Save Cheat");
        XmlDocument doc = new XmlDocument();
        // The root element is named after the level that is currently loaded.
        XmlNode docNode = doc.CreateElement(Application.loadedLevelName); // Location
        doc.AppendChild(docNode);

        XmlElement typeNode = doc.CreateElement("CH");

        // bool.ToString gives "True", so the CH element gets Cheat="True".
        typeNode.SetAttributeNode(attribute("Cheat", doc, true));

        docNode.AppendChild(typeNode);

        doc.Save(folder + fileName + ".xml");

        ObscuredPrefs.SetBool("Cheats", true);

    }
    public void Load(string fileName) {
        fileName += ".xml";
        if (!File.Exists(folder + fileName)) {
            Debug.Log("Файла нет");
            return;
        }
        XmlTextReader reader = new XmlTextReader(folder + fileName);
        // With no resolver, external resources are not fetched while reading.
        reader.XmlResolver = null;
        XmlDocument doc = new XmlDocument();
        doc.Load(reader);

        XmlNode head = doc.DocumentElement;

        foreach (XmlNode node in head.ChildNodes) {
            // Each child overwrites the flag, so the last child's Cheat attribute wins; a missing
            // or unparseable value gives false.
            cheaterDecetion = GetBool(node, "Cheat");
        }
        reader.Close();
        // Quits whatever value was parsed; only a missing file avoids quitting.
        Application.Quit();
        Debug.LogError("Читак ");
    }
    bool GetBool(XmlNode node, string name) {
        // Any exception, including a missing attribute, returns false.
        try { return bool.Parse(node.Attributes[name].Value); } catch { return false; }
    }
    XmlAttribute attribute(string name, XmlDocument doc, bool value) {
        XmlAttribute attribute = doc.CreateAttribute(name);
        attribute.Value = value.ToString();
        return attribute;
    }



}

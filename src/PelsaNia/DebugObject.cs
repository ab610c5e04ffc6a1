using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PelsaNia
{

    /// <summary>
    /// A Monobehavior class that draws object infomation in the game screen for debugging.
    /// </summary>
    public class DebugObject : MonoBehaviour
    {
        #region Properties
        /// <summary>
        /// Name, Position and Attributes switch the three sections of the text on and off
        /// independently each frame.
        /// </summary>
        public bool Name = true;
        public bool Position = true;
        public bool Attributes = true;
        /// <summary>
        /// Pixel offset added to the object's screen position.
        /// </summary>
        public Vector2 InfoOffset;
        /// <summary>
        /// When set, each axis is printed with float formatting, since Vector3's default string
        /// rounds its components.
        /// </summary>
        public bool PrecisionFloat;

        #endregion //properties

        #region Fields

        /// <summary>
        /// Gui text object where we display object debug info.
        /// </summary>
        GUIText mInfoText;

        /// <summary>
        /// The camera target object info displays.
        /// </summary>
        Camera mTargetCamera;

        /// <summary>
        /// List of debug fields of all attached components.
        /// </summary>
        List<KeyValuePair<Component, FieldInfo>> mFields;

        /// <summary>
        /// List of debug properties of all attached components.
        /// </summary>
        List<KeyValuePair<Component, PropertyInfo>> mProperties;


        #endregion //fields

        #region Methods

        /// <summary>
        /// Sets up default game object with gui text and gets debug attribute information
        /// from all attached components.
        /// </summary>
        void Awake()
        {
            // The text object is a separate root object, not a child, so this component owns it
            // and must show, hide and destroy it itself.
            GameObject textObj = new GameObject("DebugObject", typeof(GUIText));
            mInfoText = textObj.GetComponent<GUIText>();
            // May leave mTargetCamera null when no camera has an enabled GUILayer; Update retries.
            FindCamera();
            // Debug members are collected once here, so components added later are not listed.
            GetDebugAttributes();
        }

        /// <summary>
        /// Display name, position and debug attributes
        /// </summary>
        void Update()
        {
            // Keeps searching every frame until a suitable camera exists.
            if (!mTargetCamera)
                FindCamera();

            if (mTargetCamera && mInfoText)
            {
                // Screen pixels measured from the bottom-left; only x and y are used.
                Vector3 screenPos = mTargetCamera.WorldToScreenPoint(transform.position);
                mInfoText.pixelOffset = InfoOffset + new Vector2(screenPos.x, screenPos.y);
                // Text is rebuilt from empty every frame so lines do not pile up.
                mInfoText.text = string.Empty;

                if (Name)
                    DisplayName();

                if (Position)
                    DisplayPos();

                if (Attributes)
                    DisplayAttributes();
            }
            else
            {
                // Both states are logged every frame while either part is missing, so the OK
                // message shows which part failed.
                string camMsg = mTargetCamera ? "Camera OK!" : "DebugObject has no camera!";
                string objMsg = mInfoText ? "GUIText OK!" : "Error in creating GUIText object!";

                Debug.LogWarning(camMsg);
                Debug.LogWarning(objMsg);
            }
        }

        /// <summary>
        /// Disables the the gui text associated with this object.
        /// </summary>
        void OnDisable()
        {
            // Needed because the text object is not a child and would stay visible otherwise.
            if (mInfoText)
                mInfoText.gameObject.SetActive(false);
        }

        /// <summary>
        /// Enable the the gui text associated with this object.
        /// </summary>
        void OnEnable()
        {
            if (mInfoText)
                mInfoText.gameObject.SetActive(true);
        }

        /// <summary>
        /// destroy the GUIText object added by this component.
        /// </summary>
        void OnDestroy()
        {
            // Without this the separate text object would outlive this component.
            if (mInfoText)
                GameObject.DestroyImmediate(mInfoText.gameObject);
        }

        /// <summary>
        /// Finds active cameras with GUILayers and selects the one with the lowest depth.
        /// </summary>
        private void FindCamera()
        {
            //select cameras with gui layers and find the one with the lowest depth
            Camera[] cams = Camera.allCameras.Where(cam => cam.GetComponent<GUILayer>() != null && cam.GetComponent<GUILayer>().enabled).ToArray();

            // With no match, mTargetCamera keeps its previous value, null on first use.
            if (cams != null && cams.Length > 0)
            {
                //sort by depth
                System.Array.Sort(cams, (x, y) => (x.depth - y.depth) < 0 ? -1 : 1);

                //take the one with the lowest depth value
                mTargetCamera = cams[0];

                Debug.Log("DebugObject Camera selected: " + mTargetCamera.name);
            }
        }


        /// <summary>
        /// Stores all debug attributes associated with all the components attached to this game object.
        /// </summary>
        private void GetDebugAttributes()
        {
            // Lists are recreated, so calling this again replaces the earlier set.
            mFields = new List<KeyValuePair<Component, FieldInfo>>();
            mProperties = new List<KeyValuePair<Component, PropertyInfo>>();

            //get all components attached to the game object
            Component[] comps = GetComponents(typeof(Component));

            // Get all debug fields
            foreach (var c in comps)
            {
                //get all fields that has debug attributes (all access levels)
                FieldInfo[] debugFields = (from fields in c.GetType().GetFields(BindingFlags.Public
                                                                                | BindingFlags.NonPublic
                                                                                | BindingFlags.Instance)
                                           where Attribute.IsDefined(fields, typeof(DebugAttribute))
                                           select fields).ToArray();

                //add filtered fields to container
                foreach (FieldInfo f in debugFields)
                    if (Attribute.IsDefined(f, typeof(DebugAttribute)))
                        mFields.Add(new KeyValuePair<Component, FieldInfo>(c, f));

                //get all properties (NONPUBLIC not available for web platform!)
                PropertyInfo[] debugProp = (from props in c.GetType().GetProperties(BindingFlags.Public
                                                                                    | BindingFlags.Instance)
                                            where Attribute.IsDefined(props, typeof(DebugAttribute))
                                            select props).ToArray();

                foreach (PropertyInfo p in debugProp)
                    if (Attribute.IsDefined(p, typeof(DebugAttribute)))
                    {
                        // The component is stored with the member so its value is read from that
                        // instance.
                        mProperties.Add(new KeyValuePair<Component, PropertyInfo>(c, p));
                    }
            }
        }


        /// <summary>
        /// Displays name of game object.
        /// </summary>
        void DisplayName()
        {
            // Later sections begin with "\n", so with Name off the text starts with an empty line.
            mInfoText.text += "Name: " + name;
        }


        /// <summary>
        /// Displays position of game object.
        /// </summary>
        void DisplayPos()
        {
            var pos = transform.position;

            if (PrecisionFloat)
                mInfoText.text += "\nPos:\nX: " + pos.x + "\nY: " + pos.y + "\nZ: " + pos.z;
            else
                mInfoText.text += "\nPos: " + pos;
        }


        /// <summary>
        /// Displays the debug attributes.
        /// </summary>
        void DisplayAttributes()
        {
            foreach (var kv in mFields)
            {
                // Read by reflection every frame; a null value prints as an empty string.
                mInfoText.text += "\n" + kv.Value.Name + ": " + kv.Value.GetValue(kv.Key);
            }

            foreach (var kv in mProperties)
            {
                // The null index means only non-indexed properties can be read.
                mInfoText.text += "\n" + kv.Value.Name + ": " + kv.Value.GetValue(kv.Key, null);
            }
        }

        #endregion //methods

    } //end of class

} //end of namespace

using UnityEngine;

namespace PelsaNia
{
    /// <summary>
    /// Prevent this behavior from getting destroyed when a new scene is loaded.
    /// </summary>
    public class SingletonObject : MonoBehaviour
    {
        #region Properties

        #endregion //properties

        #region Fields
        /// <summary>
        /// Static, so one flag is shared by every SingletonObject in the game, not one per prefab.
        /// </summary>
        static bool IsCreatedBefore = false;

        #endregion //fields

        #region Methods

        void Awake()
        {
            // if this is the first creation, keep it alive across scene loads
            if (!IsCreatedBefore)
            {
                DontDestroyOnLoad(gameObject);
                IsCreatedBefore = true;
            }
            else //destroy any new copies created
            {
                // Later copies, such as those from reloading the scene that holds the first, are
                // removed.
                Destroy(gameObject);
            }
        }

        public void DestroyPermanent()
        {
            // Clearing the flag first lets the next Awake keep a new instance.
            IsCreatedBefore = false;
            Destroy(gameObject);
        }

        #endregion //methods

    } //end of class

} //end of namespace

/*
 * Destroys its GameObject m_TimeOut seconds after Awake and can detach the children first so that
 * they survive.
 */
using UnityEngine;

namespace MalbersAnimations
{
    /// <summary> Destroy a game object on time Out </summary>
    public class DestroyGameObject : MonoBehaviour
    {
        [SerializeField]
        bool m_DetachChildren;
        [SerializeField]
        float m_TimeOut = 1;


        void Awake( )
        {
            Invoke("DestroyNow", m_TimeOut);
        }

        void DestroyNow()
        {
            if (m_DetachChildren)
            {
                // The detached children become root objects, so destroying this object no longer
                // removes them.
                transform.DetachChildren();
            }
            DestroyObject(gameObject);
        }
    }
}

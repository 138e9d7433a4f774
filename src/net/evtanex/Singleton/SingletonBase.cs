/*
 * Abstract MonoBehaviour base whose subclasses must each implement Elect.
 */
using UnityEngine;

namespace net.evtanex.Singleton {
    public abstract class SingletonBase : MonoBehaviour
    {
        public abstract void Elect();
    }

}

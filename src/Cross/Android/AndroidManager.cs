/*
 * An empty class whose behaviour comes entirely from SingletonDontDestroy.
 */
using UnityEngine;

namespace Cross.Android {
	public class AndroidManager : SingletonDontDestroy<AndroidManager> {}
}

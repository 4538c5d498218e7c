/*
 * Holds a static bundle identifier; the BundleID getter calls GetVersionInfo whenever the stored
 * value is null.
 */
using UnityEngine;

public class BundleVersionBindings
{
    protected static string m_bundleVersion;

	public static string BundleID {  //保证有初始化
		get {if (m_bundleVersion == null) GetVersionInfo();return m_bundleVersion;}
	}

	public BundleVersionBindings ()
	{
	}

	protected static void GetVersionInfo() {
	
	}
}

/*
 * Lazily creates one shared T on first access to Instance; Clear drops it so the next access
 * builds a new one.
 */
using UnityEngine;

public class Single<T>
     where T : class, new()
{
    private static T instance;

    private Single() { }

    public static T Instance
    {
        get
        {
            if(instance==null)
             instance = new T();
             return instance;
        }
    }

  public static void Clear()
  {
      instance = null;
  }
}

/*
 * A singleton component whose Init method has an empty body.
 */
using UnityEngine;
using System.Security.Cryptography;

public class ThreadAsynManager : SingerMonoObject<ThreadAsynManager> {

    public void Init()
    {
    }
}

using System;
using UnityEngine;

public class Common_Callback : MonoBehaviour
{
   public static Common_Callback instance ;
    
   public Action OnRankinglistCallback;

	 public Action OnCallback;
 
    // Use this for initialization
    void Start()
    {
        instance = this;
    }
 
    // Update is called once per frame
    void Update()
    {
       
    }
 
    void OnCall()
    {

    }
}

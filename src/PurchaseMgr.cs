/*
 * Lazily creates one persistent purchase component on first access to inst and exposes callbacks
 * for purchase outcomes. Init only records a flag. OnPurchaseClicked reports success for the given
 * product id straight through OnBuySuccess, with no store step in between.
 */
using System;
using UnityEngine;

public class PurchaseMgr : MonoBehaviour
{
    public string PackageId = string.Empty;

    #region 事件
    /// <summary>
    /// 初始化
    /// </summary>
    public Action OnInit;
    /// <summary>
    /// 初始化失败
    /// </summary>
    public Action<string> OnInitFailed;
    /// <summary>
    /// 购买失败
    /// </summary>
    public Action<string> OnBuyFailed;
    /// <summary>
    /// 购买成功
    /// </summary>
    public Action<string> OnBuySuccess;
    #endregion


    private static PurchaseMgr _inst;
    public static PurchaseMgr inst
    {
        get
        {
            if (_inst == null)
            {
                var go = new GameObject("PurchaseManager");
                _inst = go.AddComponent<PurchaseMgr>();
                // Kept across scene loads so the cached static instance stays valid.
                DontDestroyOnLoad(go);
            }
            return _inst;
        }
    }


    private bool isDefaultSet;
    public void Init(bool _isDefaultSet = true)
    {
        isDefaultSet = _isDefaultSet;
    }

    public void OnPurchaseClicked(string _productId)
    {
        OnBuySuccess?.Invoke(_productId);
    }

    public void RestorePurchases()
    {
        Debug.LogError("恢复购买");
    }
}

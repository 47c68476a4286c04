/*
 * Drives a screen fade through a UIOperator fade animation. In opens it and Out closes it in a
 * coroutine, and each first re-initializes the operator with its own callback. CountryConfig only
 * lists two countries.
 */
using System;
using UnityEngine;

public class SystemFade : SingleObject<SystemFade>
{
    protected void Awake()
    {
    }

    public void Start()
    {
    }

    public void Update()
    {
    }

    public void initialize(Action _enableCallBack = null, Action _disableCallBack = null)
    {
        // Looks up the UIOperator on the same object on first use and caches it.
        if (!this.uiOperator)
        {
            this.uiOperator = base.GetComponent<UIOperator>();
        }
        this.uiOperator.Initialize(UIOperator.eAnime.Fade, Vector3.zero, Vector3.one, _enableCallBack, _disableCallBack);
    }

    public void In(Action _enableCallBack = null)
    {
        this.initialize(_enableCallBack, null);
        this.uiOperator.Open();
    }

    public void Out(Action _disableCallBack = null)
    {
        this.initialize(null, _disableCallBack);
        base.StartCoroutine(this.uiOperator.Close(_disableCallBack));
    }

    private UIOperator uiOperator;
}

public class CountryConfig
{
    public enum CountryList
    {
        Japan,
        Canada
    }
}

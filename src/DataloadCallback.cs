using UnityEngine;

/// <summary>
/// DataloadParams の path0 / path1 を読み込んだ結果を受け取る (読めなかった方は null)
/// </summary>
public delegate void DataloadCallback(Object asset0, Object asset1);

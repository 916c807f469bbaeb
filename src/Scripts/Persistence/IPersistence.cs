/*
 * Callback signature receiving a loaded byte buffer plus an Action to call when done.
 */
using UnityEngine;
using System;

public delegate void LoadGameDoneCallback(byte[] buffer, Action LoadGameDone);

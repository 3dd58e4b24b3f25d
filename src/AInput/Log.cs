/*
 * Provides a global Log class that sends any object to the Unity console as a message, a warning
 * or an error. The AInput namespace declares a second Log class with the same three signatures.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using System. Collections;
using System. Collections. Generic;
/// <summary>
/// Log utility class.
/// </summary>
public static class Log {

    /// <summary>
    /// Log a message.
    /// </summary>
    /// <param name="msg">The message to log.</param>
    public static void Msg( object msg ) {
        Debug.Log(msg);
    }

    /// <summary>
    /// Log a warning message.
    /// </summary>
    /// <param name="msg">The message to log.</param>
    public static void Warning( object msg ) {
        Debug.LogWarning(msg);
    }

    /// <summary>
    /// Log an error message.
    /// </summary>
    /// <param name="msg">The message to log.</param>
    public static void Error( object msg ) {
        Debug.LogError(msg);
    }

}

namespace AInput
{
    public static class Log
    {
        public static void Msg(object msg)
        {

        }
        public static void Warning(object msg)
        {
            
        }
        public static void Error(object msg)
        {

        } 
    }
}

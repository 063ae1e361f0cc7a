/*
 * VerificarLista returns false if any element of the list is null and true otherwise, including
 * for an empty list.
 */
using System.Collections.Generic;
using UnityEngine;


public class Util : MonoBehaviour
{
    public static bool VerificarLista<T>(List<T> lista)
    {
        foreach (var elemento in lista)
        {
            if (elemento == null)
            {
                return false;
            }
        }
        return true;
    }
}

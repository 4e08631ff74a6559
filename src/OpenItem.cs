/*
 * Holds six inspector-assigned object references in three pairs and has no behaviour of its own.
 */
using UnityEngine;

public class OpenItem : MonoBehaviour
{
    public GameObject key1, noKey1, key2, noKey2, key3, noKey3;
}

/*
 * Leapfrogs scene segments. On player entry, the first segment moves one spacing past the last,
 * with the spacing taken from the first two segments, and then moves to the end of the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteScene : MonoBehaviour
{
    public List<Transform> sceneTFs = new List<Transform>();
    
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == Data.self.playerLayer)
        {
            sceneTFs[0].position = sceneTFs[sceneTFs.Count - 1].position + sceneTFs[1].position - sceneTFs[0].position;
            sceneTFs.Add(sceneTFs[0]);
            sceneTFs.RemoveAt(0);            
        }
    }
}

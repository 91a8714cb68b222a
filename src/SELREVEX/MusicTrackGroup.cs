/*
 * Indexes the MusicTrack components on its direct children by GameObject name so tracks can be
 * fetched by name. The index is built once in Start, so GetTrack returns null before Start runs
 * and for children added later.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SELREVEX
{
    public class MusicTrackGroup : MonoBehaviour
    {
        public Transform MyTransform
        {
            get
            {
                if (m_myTransform != null)
                {
                    return m_myTransform;
                }

                m_myTransform = this.transform;

                return m_myTransform;
            }
        }

        #region Public Methods

        public MusicTrack GetTrack(string trackName)
        {
            // A missing name returns null rather than throwing.
            if (TrackLookup.ContainsKey(trackName))
            {
                return TrackLookup[trackName];
            }
            return null;
        }

        #endregion

        void Start()
        {
            UpdateTrackList();
        }

        private void UpdateTrackList()
        {
            // Rebuilt from scratch, so tracks on children removed since the last build drop out.
            Tracks = new List<MusicTrack>();
            TrackLookup = new Dictionary<string, MusicTrack>();

            for (int i = 0; i < MyTransform.childCount; i++)
            {
                GameObject childObj = MyTransform.GetChild(i).gameObject;

                MusicTrack track = childObj.GetComponent<MusicTrack>();

                if(track)
                {
                    Tracks.Add(track);
                    // With duplicate names the first child in order wins the lookup, while the
                    // list keeps every track.
                    if (!TrackLookup.ContainsKey(track.name))
                    {
                        TrackLookup.Add(track.name, track);
                    }
                }
            }
        }

        private Transform m_myTransform;
        private Dictionary<string, MusicTrack> TrackLookup = new Dictionary<string, MusicTrack>();
        private List<MusicTrack> Tracks = new List<MusicTrack>();
    }
}

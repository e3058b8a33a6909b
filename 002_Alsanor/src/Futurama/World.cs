/*
 * Describes one configured world: an id, an active flag, a map-content string, a second-part start
 * index, and its comics and modals. The JSON constructor and Update set every property from the
 * node, using defaults for an absent active flag or start index. Serialize writes the world back
 * under the same keys. GetComic and GetModal find the entry shown at a given level and display
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Foundation.Json;
using Alsanor.Modules.Logging;
using Alsanor.Modules.Logging.Extensions;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    [Serializable]
    public class World : IUpdateable
    {
        private const string ID_KEY = "id";
        private const string ACTIVE_KEY = "active";
        private const string WORLD_MAP_CONTENT_KEY = "worldMapContent";
        private const string COMICS_KEY = "comics";
        private const string MODALS_KEY = "modals";
        private const string START_OF_SECOND_PART = "startOfSecondPart";
        /// <summary>
        /// Used both by the parameterless constructor and by Update when the key is missing.
        /// </summary>
        private const int DEFAULT_START_OF_SECOND_PART = 1000;

        public string id { get; set; }
        public bool isActive { get; set; }
        public string worldMapContent { get; set; }
        public int startOfSecondPart { get; set; }
        public IList<Comic> comics { get; set; }
        public IList<Modal> modals { get; set; }


        /// <summary>
        /// Builds an empty, active world. The JSON constructor skips these defaults and relies on
        /// Update instead.
        /// </summary>
        public World()
        {
            isActive = true;
            worldMapContent = null;
            startOfSecondPart = DEFAULT_START_OF_SECOND_PART;
            comics = new List<Comic>();
            modals = new List<Modal>();
        }

        public World( JSONNode data )
        {
            Update( data );
        }
        
        public void Update( JSONNode data )
        {
            id = data.GetString( ID_KEY );
            // A missing "active" key counts as true, matching the parameterless constructor.
            isActive = data.GetBoolean( ACTIVE_KEY, true );
            worldMapContent = data.GetString( WORLD_MAP_CONTENT_KEY );
            startOfSecondPart = data.GetInt( START_OF_SECOND_PART, DEFAULT_START_OF_SECOND_PART );

            ParseComics( data.GetNode( COMICS_KEY ) );
            ParseModals(data.GetNode(MODALS_KEY));
        }

        public IDictionary<string,object> Serialize()
        {
            var data = new Dictionary<string, object>();

            data.Add( ID_KEY, id );
            data.Add( ACTIVE_KEY, isActive );
            data.Add( WORLD_MAP_CONTENT_KEY, worldMapContent );
            data.Add( START_OF_SECOND_PART, startOfSecondPart );
            // Comics and modals are written as dictionaries keyed by id, not as lists.
            data.Add( COMICS_KEY, SerializeComics() );
            data.Add( MODALS_KEY, SerializeModals() );

            return data;
        }

        private IDictionary<string, object> SerializeComics()
        {
            var comicsData = new Dictionary<string, object>();
            foreach (var comic in comics)
            {
                // Entries that share an id overwrite each other, so only the last one is kept. The
                // value stored is the object itself, not a nested dictionary.
                comicsData[comic.id.ToString()] = comic;
            }

            return comicsData;
        }

        private IDictionary<string, object> SerializeModals()
        {
            var modalsData = new Dictionary<string, object>();
            foreach (var modal in modals)
            {
                modalsData[modal.id.ToString()] = modal;
            }

            return modalsData;
        }

        /// <summary>
        /// Linear scan that returns the first comic matching both the level and the display time,
        /// or null when none matches.
        /// </summary>
        public Comic GetComic(int levelIndex, Comic.DisplayTime displayTime)
        {
            Comic result = null;
            foreach (var comic in comics)
            {
                if ( comic.levelIndex == levelIndex && comic.displayTime == displayTime )
                {
                    result = comic;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Same scan for modals. Modal.levelIndex is already zero-based, so callers pass a
        /// zero-based index.
        /// </summary>
        public Modal GetModal(int levelIndex, Modal.DisplayTime displayTime)
        {
            Modal result = null;
            foreach (var modal in modals)
            {
                if (modal.levelIndex == levelIndex && modal.displayTime == displayTime)
                {
                    result = modal;
                    break;
                }
            }

            return result;
        }

        private void ParseComics( JSONNode comicDicts )
        {
            // Replaces the whole list on each Update rather than merging into it.
            comics = comicDicts.ToList( dict => new Comic( dict ), "{0}" );
        }

        private void ParseModals(JSONNode modalDicts)
        {
            modals = modalDicts.ToList(dict => new Modal(dict), "{0}");
        }
    }
}

/*
 * Creates one shared, scene-persistent game object that carries SbsSessionBehaviour and keeps it
 * inactive until Setup wires the service callbacks into it and activates it, so session checks
 * start only after Setup.
 */
using UnityEngine;
using Alsanor.Services.Core;

namespace Alsanor.Services.Session
{
    public class SbsSession
    {
        public const string GAME_OBJECT_NAME = "SbsSessionGameObject";

        protected SbsSessionService _service;
        /// <summary>
        /// Static, so every SbsSession instance reuses the same game object and behaviour; a later
        /// Setup replaces the behaviour's service.
        /// </summary>
        private static GameObject _gameObject;
        private static SbsSessionBehaviour sessionBehaviour
        {
            get { return _gameObject != null ? _gameObject.GetComponent<SbsSessionBehaviour>() : null; }
        }

        public SbsSession( SbsCore core )
        {
            if ( _service == null )
            {
                _service = new SbsSessionService( core );
            }

            if ( _gameObject == null )
            {
                _gameObject = new GameObject( GAME_OBJECT_NAME );
                _gameObject.AddComponent<SbsSessionBehaviour>();
                Object.DontDestroyOnLoad( _gameObject );
            }

            // An inactive object gets no Update calls.
            _gameObject.SetActive( false );
        }

        public void Setup( SbsSessionAbortedEvent sessionAbortedCallback,
                           SbsSessionNoConnectionEvent sessionNoConnectionCallback )
        {
            _service.Setup( sessionAbortedCallback, sessionNoConnectionCallback );
            sessionBehaviour.Setup( _service );
            _gameObject.SetActive( true );
        }
    }
}

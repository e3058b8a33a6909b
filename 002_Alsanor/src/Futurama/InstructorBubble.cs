/*
 * Types the instructor's text in upper case one letter at a time with a trailing underscore
 * cursor, then blinks that cursor. Show resets the timer and starts typing. Update does the work
 * and waits out _currentDelay between changes.
 */
using System;
using Alsanor.Futurama;
namespace Alsanor.Futurama
{
	using UnityEngine;
	using TMPro;

	public class InstructorBubble : TutorialSpeechBubbleBase
	{
		public const float	TIME_PER_LETTER	= 0.025f;

        private const string CURSOR_CHARACTER = "_";
        /// <summary>
        /// This is the same underscore inside a fully transparent colour tag, so the blinking
        /// cursor keeps its width and the text does not shift.
        /// </summary>
        private const string INVISIBLE_CURSOR = "<#FFFFFF00>_</color>";
        const float	CURSOR_ON_TIME	= 0.5f;

        public TextMeshProUGUI	textLabel;

		bool		_animateTextIn;
		string		_upperCaseText;
		float		_startTime;
	    private bool _showCursor;
		float		_currentDelay			= 0;


		void Awake()
		{
			// Starts empty so that Show can call ToUpper even before any text has been set.
			currentText = string.Empty;
			_animateTextIn = false;
			textLabel.gameObject.SetActive(false);
		}

		public override void Show()
		{
			_currentDelay = 0f;
			_startTime = Time.time;

			_animateTextIn = true;

			_upperCaseText = currentText.ToUpper();
			if(_upperCaseText != textLabel.text)
			{
				textLabel.text = string.Empty;
			}

			textLabel.gameObject.SetActive(true);
		}

		public override void Hide()
		{
			textLabel.gameObject.SetActive(false);
		}

		void Update()
		{
			if(_currentDelay > 0f)
			{
				_currentDelay -= Time.deltaTime;
				return;
			}

		    if (_animateTextIn)
		    {
		        // The length comes from elapsed time, not from the frame count. At 0.1 s it is 4,
		        // so "hello" shows as "HELL_", and slow frames still catch up.
		        int textLength = (int) ((Time.time - _startTime)/TIME_PER_LETTER);
		        if (textLength >= currentText.Length)
		        {
		            textLength = currentText.Length;
		            _animateTextIn = false;
		        }

		        textLabel.text = _upperCaseText.Substring(0, textLength) + CURSOR_CHARACTER;
		        _currentDelay = TIME_PER_LETTER;
		    }
		    else
		    {
                //blink cursor
		        textLabel.text = _upperCaseText + (_showCursor ? CURSOR_CHARACTER : INVISIBLE_CURSOR);
                _showCursor = !_showCursor;
                // The cursor toggles every half second, which makes a full blink cycle last one
                // second.
                _currentDelay = CURSOR_ON_TIME;
		    }
		}
	}
}

/*
 * SurveyResponse gathers one user's question responses in the order they were added, along with
 * timing, identity and a Path stack. GetLastQuestionID reads back the most recent response.
 */
using System;
using System.Collections.Generic;

namespace Jalvoria.Core.Models.Trackers
{
	public class SurveyResponse
	{
		private Guid _id;
		private DateTime _timeStamp;
		private TimeSpan _duration;
		private string _userID;
		private string _username;
		private QuestionResponseCollection _questionsResponses;
		/// <summary>
		/// The constructor does not create Path, so it is null until assigned.
		/// </summary>
		private Stack<string> _path;

		public Guid ID
		{
			get { return _id; }
			set { _id = value; }
		}

		public DateTime TimeStamp
		{
			get { return _timeStamp; }
			set { _timeStamp = value; }
		}

		public TimeSpan Duration
		{
			get { return _duration; }
			set { _duration = value; }
		}

		public string UserID
		{
			get { return _userID; }
			set { _userID = value; }
		}

		public string Username
		{
			get { return _username; }
			set { _username = value; }
		}

		public QuestionResponseCollection QuestionResponses
		{
			get { return _questionsResponses; }
			set { _questionsResponses = value; }
		}

		public Stack<string> Path
		{
			get { return _path; }
			set { _path = value; }
		}

		public SurveyResponse()
		{
			_questionsResponses = new QuestionResponseCollection();
		}

		public void AddQuestionResponse(QuestionResponse response)
		{
			_questionsResponses.Add(response);
		}

		/// <summary>
		/// This returns the QuestionID of the last response added. For example, after adding
		/// responses for "a" and then "b", it returns "b". With no responses added, it returns an
		/// empty string.
		/// </summary>
		public string GetLastQuestionID()
		{
			var count = _questionsResponses.Count;
			if (count > 0) {
				return _questionsResponses[count - 1].QuestionID;
			}

			return string.Empty;
		}
	}
}

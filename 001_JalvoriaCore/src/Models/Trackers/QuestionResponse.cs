/*
 * Answer and QuestionResponse hold one tracker question and the answers given to it.
 * QuestionResponseCollection is a list of responses that can be searched by question id.
 */
using System;
using System.Collections.Generic;

namespace Jalvoria.Core.Models.Trackers
{
	public class Answer
	{
		private string _id = string.Empty;
		private string _value;
		/// <summary>
		/// Index and Goal start at -1, ID and Unit start as empty strings, and Value starts as
		/// null.
		/// </summary>
		private int _index = -1;
		private string _unit = string.Empty;
		private float _goal = -1;

		public string ID
		{
			get { return _id; }
			set { _id = value; }
		}

		public string Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public int Index
		{
			get { return _index; }
			set { _index = value; }
		}

		public string Unit
		{
			get { return _unit; }
			set { _unit = value; }
		}

		public float Goal
		{
			get { return _goal; }
			set { _goal = value; }
		}
	}

	public class QuestionResponse
	{
		private string _questionID;
		private string _questionBody;
		private QuestionType _questionType;
		/// <summary>
		/// Answers starts as an empty collection, so it is non-null unless a caller assigns another
		/// value.
		/// </summary>
		private AnswerCollection _answers = new AnswerCollection();

		public string QuestionID
		{
			get { return _questionID; }
			set { _questionID = value; }
		}

		public string QuestionBody
		{
			get { return _questionBody; }
			set { _questionBody = value; }
		}

		public QuestionType QuestionType
		{
			get { return _questionType; }
			set { _questionType = value; }
		}

		public AnswerCollection Answers
		{
			get { return _answers; }
			set { _answers = value; }
		}
	}

	public class QuestionResponseCollection : List<QuestionResponse>
	{
		/// <summary>
		/// This scans the list in order and returns the first response whose QuestionID equals
		/// questionID by ordinal comparison, or null if none matches. For example, with two
		/// responses for "q1", the earlier one is returned.
		/// </summary>
		public QuestionResponse GetResponseByQuestionID(string questionID)
		{
			foreach (var response in this) {
				if (response.QuestionID == questionID) {
					return response;
				}
			}

			return null;
		}
	}
}

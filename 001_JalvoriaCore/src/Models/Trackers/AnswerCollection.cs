using System.Collections.Generic;

namespace Jalvoria.Core.Models.Trackers
{
    /// <summary>
    /// The answers of a QuestionResponse, a list in the way QuestionResponseCollection is.
    /// </summary>
    public class AnswerCollection : List<Answer>
    {
    }
}

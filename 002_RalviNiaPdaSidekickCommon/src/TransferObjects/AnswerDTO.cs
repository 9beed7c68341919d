/*
 * Answer record stored in the Answer table, with value equality over every field, including its
 * drop-down selections.
 */
using System.Collections.Generic;
using SQLite;
using System.Linq;
using System;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("Answer")]
	public class AnswerDTO : IEquatable<AnswerDTO>
	{
		public int TaskId { get; set; }
		public int InstanceId { get; set; }
		public int QuestionId { get; set; }
		public string Value { get; set; }
		public bool Skipped { get; set; }
		public int Score { get; set; }
		public int Contribution { get; set; }

		/// <summary>
		/// [Ignore] keeps this list out of the Answer table, so these ids are not saved with the
		/// row.
		/// </summary>
		[Ignore]
		public List<int> DropDownAnswerIds { get; set; }

		public bool Equals(AnswerDTO other)
		{
		    if (other == null)
		    {
		        return false;
		    }

		    if (this.TaskId != other.TaskId)
		    {
		        return false;
		    }

		    if (this.InstanceId != other.InstanceId)
		    {
		        return false;
		    }

		    if (this.QuestionId != other.QuestionId)
		    {
		        return false;
		    }

		    // Ordinary string equality, so the test is case-sensitive and two null values count as
		    // equal.
		    if (this.Value != other.Value)
		    {
		        return false;
		    }

		    if (this.Skipped != other.Skipped)
		    {
		        return false;
		    }

		    if (this.Score != other.Score)
		    {
		        return false;
		    }

		    if (this.Contribution != other.Contribution)
		    {
		        return false;
		    }

		    // Two null lists are equal, but one null list never equals the other, even an empty
		    // one; otherwise the lists are compared as sets, so order and duplicates are ignored
		    // and [1, 2, 2] equals [2, 1].
		    if (this.DropDownAnswerIds != null || other.DropDownAnswerIds != null)
		    {
		        if (this.DropDownAnswerIds == null && other.DropDownAnswerIds != null)
		        {
		            return false;
		        }

		        if (this.DropDownAnswerIds != null && other.DropDownAnswerIds == null)
		        {
		            return false;
		        }

		        if (this.DropDownAnswerIds.Except(other.DropDownAnswerIds).Any()
		            || other.DropDownAnswerIds.Except(this.DropDownAnswerIds).Any())
		        {
		            return false;
		        }
		    }

		    return true;
		}
	}
}

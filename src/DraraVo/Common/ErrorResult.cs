/*
 * EventArgs carrying the native error code and message for Banner's failure event.
 */
using System;

namespace DraraVo.Common
{
	
	public class ErrorResult : EventArgs 
	{
		public ErrorResult(){}

		public string errorMessage {get; set;}

		public int errorCode {get; set;}
	}
}

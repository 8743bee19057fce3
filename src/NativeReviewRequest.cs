/*
 * Offers one static, argument-free RequestReview call, which returns immediately without doing
 * anything.
 */
using UnityEngine;

public class NativeReviewRequest
{
	public static void RequestReview ()
	{
	
	}
}

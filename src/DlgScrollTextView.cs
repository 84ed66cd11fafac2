/*
 * Shows a single string as a one-cell scroll view. The creation callback writes the stored text
 * into the cell's first UILabel.
 */
using UnityEngine;

public class DlgScrollTextView : DlgScrollView 
{
	public string		testLabel;

	protected string mText;
	protected UILabel mTextLabel;

	public void SetText( string text )
	{
		mText = text;

		// mText is set before this, because the callback reads it during UpdateView.
		Init ( 1, OnCreateTextCell );

		UpdateView ();
	}

	private void OnCreateTextCell(DlgGridCell cell, int index)
	{
		if ( cell != null )
		{
			mTextLabel =  cell.GetCellComponent<UILabel>(0);

			if ( mTextLabel != null )
			{
				mTextLabel.text = mText;
			}
		}
	}
}

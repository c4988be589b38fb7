/*
 * Shows one list element at a time: Start hides all but the current page, a Pager steps the index
 * with optional looping, and pageList swaps the visible element and moves the dot indicator only
 * when the page changed.
 */
using UnityEngine;

public class ListViewPager : ListView {

	public bool			loopPages;
	public DotIndicator dotIndicator;
	
	private int			pageIndex;
	private int			lastPageIndex;
	private Pager		pager;
	
	
	private void Start () {
		DiagnosticManager.StartBegin(this);
		Init();
		hideAllElements();
		showElement(pageIndex);
		pager = new Pager(0, elements.Count, loopPages);
		if (dotIndicator) {
			dotIndicator.createIndicator(elements.Count);
		}
		DiagnosticManager.StartEnd(this);
	}
	
	public void pageUp () {
		pageIndex = pager.pageUp();
		pageList();
	}
	
	public void pageDown () {
		pageIndex = pager.pageDown();
		pageList();
	}
	
	private void pageList () {
		if (lastPageIndex != pageIndex) {
			hideAllElements();
			showElement(pageIndex);
			if (dotIndicator) {
				dotIndicator.setActiveDot(pageIndex);
			}
		}
		lastPageIndex = pageIndex;
	}
	
	
}

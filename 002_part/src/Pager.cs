/// <summary>
/// Steps a page index from 0 to pageCount-1. With isLoop the index wraps at either end, and
/// otherwise it stops there: with 3 pages, looping pageUp from 2 gives 0 and non-looping gives 2. A
/// pageCount of zero or less counts as one page, and startIndex is used as given.
/// </summary>
public class Pager{
	private int pageIndex;
	private int endIndex;
	private bool isLoop;
	
	public Pager (int startIndex, int pageCount, bool isLoop){
		if(pageCount <= 0){
			pageCount = 1;	
		}
		pageIndex = startIndex;
		endIndex = pageCount-1;
		this.isLoop = isLoop;
	}
	
	public int pageUp(){
		if(isLoop){
			pageIndex++;
			if(pageIndex > endIndex){
				pageIndex = 0;	
			}
		}
		else{
			if(pageIndex < endIndex){
				pageIndex++;
			}
		}
		return pageIndex;
	}
	
	public int pageDown(){
		if(isLoop){
			pageIndex--;
			if(pageIndex < 0){
				pageIndex = endIndex;	
			}
		}
		else{
			if(pageIndex > 0){
				pageIndex--;
			}
		}
		return pageIndex;
	}
}

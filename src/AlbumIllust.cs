// date1..date4 in AlbumIllustCutManager follow the date days 3, 7, 11, 15; (int) goes into the lock_/open_ asset keys.
public enum AlbumIllust {
	NONE,
	VOLUNTEERDATE,
	WEEKENDDATE,
	FESTIVALDATE,
	SHORTENCLASSDATE,
	ENDING
}

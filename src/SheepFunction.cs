/*
 * Keeps six fixed nickname tables, male and female in Chinese, English and Japanese, plus two
 * layer bitmasks held as shared static integers. Each table entry is built once, when the class's
 * static fields are first set up, by joining a name to the gender suffix string taken from
 * HelperFunction. At call time RandomName reads the current language from
 * SystemSettings.SettingData.instance, uses the gender code to choose one of the matching pair of
 * tables, and returns one entry drawn uniformly from Unity's global random generator. The masks
 * take no part in naming and hold no state that the naming path reads or writes.
 */
using UnityEngine;
using System;
/// <summary>
/// Being static, the class has no instances, and the six arrays carry no access modifier, so they
/// are private and RandomName is the only way to reach them. All field initializers run in the
/// order written, at some point no later than the first read of any of its static fields. That
/// means the tables, and the HelperFunction suffix strings they read, are ready before RandomName
/// indexes them. It also means a first read of SheepLayer may pay for building every name array.
/// </summary>
public static class SheepFunction {

	/// <summary>
	/// A Unity layer mask has one bit per layer, and 1 &lt;&lt; 9 is 512, with only bit 9 set, so
	/// this selects layer index 9 alone when passed as an int layerMask to a physics query. Masks
	/// combine with |: SheepLayer | feedLayer is 1536 and matches either layer, while ~SheepLayer
	/// matches every layer except 9. GameObject.layer holds the index 9, not this mask, so compare
	/// membership as (SheepLayer &amp; (1 &lt;&lt; go.layer)) != 0. The field is public static and
	/// not readonly, so any script can reassign it, and every later reader sees the new value.
	/// </summary>
	public static int SheepLayer = 1 << 9;
	/// <summary>
	/// 1 &lt;&lt; 10 is 1024, with only bit 10 set, so this picks out layer index 10. Because its
	/// bit differs from SheepLayer's, a query using either mask never returns objects from the
	/// other layer. If both masks were set to the same index, code relying on them could no longer
	/// tell sheep hits from feed hits. Like SheepLayer, it is a mutable public static, so a change
	/// made anywhere applies to every later query that reads it.
	/// </summary>
	public static int feedLayer = 1 << 10;
	/// <summary>
	///////////////////////////隨機暱稱
	/// </summary>
	static string[] maleName = new string[]{
					"亞道夫"+HelperFunction.MaleGenderStr, //Alfred
					"阿爾文"+HelperFunction.MaleGenderStr, //Alvin
					"安士姆"+HelperFunction.MaleGenderStr, //Anselm
					"安格斯"+HelperFunction.MaleGenderStr, //Angus
					"阿諾德"+HelperFunction.MaleGenderStr, //Arnold
					"亞拜爾"+HelperFunction.MaleGenderStr, //Abel
					"艾爾賓"+HelperFunction.MaleGenderStr, //Albin
					"安德魯"+HelperFunction.MaleGenderStr, //Andrew
					"安索尼"+HelperFunction.MaleGenderStr, //Anthony
					"奧伯倫"+HelperFunction.MaleGenderStr, //Auberon
					"亞伯勒"+HelperFunction.MaleGenderStr, //Abner
					"艾爾頓"+HelperFunction.MaleGenderStr, //Alden
					"安摩斯"+HelperFunction.MaleGenderStr, //Amos
					"阿伯特"+HelperFunction.MaleGenderStr, //Albert
					"安東尼"+HelperFunction.MaleGenderStr, //Antony
					"奧布里"+HelperFunction.MaleGenderStr, //Aubrey
					"布爾文"+HelperFunction.MaleGenderStr, //Baldwin
					"巴納比"+HelperFunction.MaleGenderStr, //Barnaby
					"巴士爾"+HelperFunction.MaleGenderStr, //Basil
					"伯納德"+HelperFunction.MaleGenderStr, //Bernard
					"布拉德"+HelperFunction.MaleGenderStr, //Brad
					"布萊恩"+HelperFunction.MaleGenderStr, //Brian
					"鮑里斯"+HelperFunction.MaleGenderStr, //Boris
					"布蘭頓"+HelperFunction.MaleGenderStr, //Brandon
					"布魯斯"+HelperFunction.MaleGenderStr, //Bruce
					"布里安"+HelperFunction.MaleGenderStr, //Bryan
					"班捷明"+HelperFunction.MaleGenderStr, //Benjamin
					"布倫丹"+HelperFunction.MaleGenderStr, //Brendan
					"卡爾頓"+HelperFunction.MaleGenderStr, //Carlton
					"查理士"+HelperFunction.MaleGenderStr, //Charles
					"克拉克"+HelperFunction.MaleGenderStr, //Clark
					"克萊爾"+HelperFunction.MaleGenderStr, //Clare
					"克萊夫"+HelperFunction.MaleGenderStr, //Clive
					"克雷格"+HelperFunction.MaleGenderStr, //Craig
					"塞西爾"+HelperFunction.MaleGenderStr, //Cecil
					"克里斯"+HelperFunction.MaleGenderStr, //Chris
					"克勞德"+HelperFunction.MaleGenderStr, //Claude
					"康斯坦"+HelperFunction.MaleGenderStr, //Constant
					"克利夫"+HelperFunction.MaleGenderStr, //Cliff
					"克萊德"+HelperFunction.MaleGenderStr, //Clyde
					"克里門"+HelperFunction.MaleGenderStr, //Clement
					"寇蒂斯"+HelperFunction.MaleGenderStr, //Curtis
					"克林特"+HelperFunction.MaleGenderStr, //Clint
					"西里爾"+HelperFunction.MaleGenderStr, //Cyril
					"丹尼斯"+HelperFunction.MaleGenderStr, //Dennis
					"丹尼爾"+HelperFunction.MaleGenderStr, //Daniel
					"達雷爾"+HelperFunction.MaleGenderStr, //Darrell
					"德瑞克"+HelperFunction.MaleGenderStr, //Derek
					"達德利"+HelperFunction.MaleGenderStr, //Dudley
					"達斯丁"+HelperFunction.MaleGenderStr, //Dustin
					"德莫特"+HelperFunction.MaleGenderStr, //Dermot
					"唐納德"+HelperFunction.MaleGenderStr, //Donald
					"德懷特"+HelperFunction.MaleGenderStr, //Dwight
					"愛德蒙"+HelperFunction.MaleGenderStr, //Edmund
					"艾略特"+HelperFunction.MaleGenderStr, //Eliot
					"埃姆林"+HelperFunction.MaleGenderStr, //Emlyn
					"愛德華"+HelperFunction.MaleGenderStr, //Edward
					"伊諾克"+HelperFunction.MaleGenderStr, //Enoch
					"埃羅爾"+HelperFunction.MaleGenderStr, //Errol
					"埃德加"+HelperFunction.MaleGenderStr, //Edgar
					"愛德溫"+HelperFunction.MaleGenderStr, //Edwin
					"埃里克"+HelperFunction.MaleGenderStr, //Eric
					"弗蘭基"+HelperFunction.MaleGenderStr, //Frankie
					"弗格斯"+HelperFunction.MaleGenderStr, //Fergus
					"法蘭克"+HelperFunction.MaleGenderStr, //Frank
					"弗雷德"+HelperFunction.MaleGenderStr, //Fred
					"蓋布頓"+HelperFunction.MaleGenderStr, //Gaston
					"杰弗里"+HelperFunction.MaleGenderStr, //Geoffrey
					"杰倫特"+HelperFunction.MaleGenderStr, //Geraint
					"杰勒德"+HelperFunction.MaleGenderStr, //Gerard
					"格雷格"+HelperFunction.MaleGenderStr, //Greg
					"格蘭德"+HelperFunction.MaleGenderStr, //Grant
					"吉瑞爾"+HelperFunction.MaleGenderStr, //Gerald
					"吉伯特"+HelperFunction.MaleGenderStr, //Gilbert
					"戈弗雷"+HelperFunction.MaleGenderStr, //Godfrey
					"格雷姆"+HelperFunction.MaleGenderStr, //Graeme
					"加雷思"+HelperFunction.MaleGenderStr, //Gareth
					"賈爾斯"+HelperFunction.MaleGenderStr, //Giles
					"吉地恩"+HelperFunction.MaleGenderStr, //Gideon
					"霍華德"+HelperFunction.MaleGenderStr, //Howard
					"霍威爾"+HelperFunction.MaleGenderStr, //Howell
					"漢弗萊"+HelperFunction.MaleGenderStr, //Humphry
					"哈囉德"+HelperFunction.MaleGenderStr, //Harold
					"赫伯特"+HelperFunction.MaleGenderStr, //Herbert
					"休伯特"+HelperFunction.MaleGenderStr, //Hubert
					"海克特"+HelperFunction.MaleGenderStr, //Hector
					"霍勒斯"+HelperFunction.MaleGenderStr, //Horace
					"希拉瑞"+HelperFunction.MaleGenderStr, //Hilary
					"亨佛來"+HelperFunction.MaleGenderStr, //Humphrey
					"艾薩克"+HelperFunction.MaleGenderStr, //Isaac
					"賈維斯"+HelperFunction.MaleGenderStr, //Jarvis
					"詹姆士"+HelperFunction.MaleGenderStr, //James
					"賈斯珀"+HelperFunction.MaleGenderStr, //Jasper
					"傑夫瑞"+HelperFunction.MaleGenderStr, //Jeffrey
					"喬納森"+HelperFunction.MaleGenderStr, //Jonathan
					"約書亞"+HelperFunction.MaleGenderStr, //Joshua
					"諸理斯"+HelperFunction.MaleGenderStr, //Julius
					"杰里米"+HelperFunction.MaleGenderStr, //Jeremy
					"朱利安"+HelperFunction.MaleGenderStr, //Julian
					"杰羅姆"+HelperFunction.MaleGenderStr, //Jerome
					"約瑟夫"+HelperFunction.MaleGenderStr, //Joseph
					"賈斯丁"+HelperFunction.MaleGenderStr, //Justin
					"肯尼思"+HelperFunction.MaleGenderStr, //Kenneth
					"劉易士"+HelperFunction.MaleGenderStr, //Lewis
					"勞倫斯"+HelperFunction.MaleGenderStr, //Laurence
					"萊斯利"+HelperFunction.MaleGenderStr, //Leslie
					"利亞姆"+HelperFunction.MaleGenderStr, //Liam
					"路易士"+HelperFunction.MaleGenderStr, //Louis
					"李納德"+HelperFunction.MaleGenderStr, //Leonard
					"萊斯特"+HelperFunction.MaleGenderStr, //Lester
					"莫里斯"+HelperFunction.MaleGenderStr, //Maurice
					"邁爾斯"+HelperFunction.MaleGenderStr, //Miles
					"米切爾"+HelperFunction.MaleGenderStr, //Mitchell
					"馬歇爾"+HelperFunction.MaleGenderStr, //Marshall
					"美爾頓"+HelperFunction.MaleGenderStr, //Milton
					"莫里斯"+HelperFunction.MaleGenderStr, //Morris
					"奈杰爾"+HelperFunction.MaleGenderStr, //Nigel
					"諾爾曼"+HelperFunction.MaleGenderStr, //Norman
					"納爾生"+HelperFunction.MaleGenderStr, //Nelson
					"諾爾伯"+HelperFunction.MaleGenderStr, //Norbert
					"奧利佛"+HelperFunction.MaleGenderStr, //Oliver
					"奧斯卡"+HelperFunction.MaleGenderStr, //Oscar
					"奧斯曼"+HelperFunction.MaleGenderStr, //Osmond
					"波瑞吉"+HelperFunction.MaleGenderStr, //Padraic
					"皮爾斯"+HelperFunction.MaleGenderStr, //Pearce
					"派翠克"+HelperFunction.MaleGenderStr, //Patrick
					"菲力蒲"+HelperFunction.MaleGenderStr, //Philip
					"派爾斯"+HelperFunction.MaleGenderStr, //Pius
					"雷克斯"+HelperFunction.MaleGenderStr, //Rex
					"羅德尼"+HelperFunction.MaleGenderStr, //Rodney
					"羅諾德"+HelperFunction.MaleGenderStr, //Ronald
					"魯弗斯"+HelperFunction.MaleGenderStr, //Rufus
					"拉爾夫"+HelperFunction.MaleGenderStr, //Ralph
					"拉斐爾"+HelperFunction.MaleGenderStr, //Raphael
					"魯珀特"+HelperFunction.MaleGenderStr, //Rupert
					"倫道夫"+HelperFunction.MaleGenderStr, //Randolf
					"魯道夫"+HelperFunction.MaleGenderStr, //Rudolph
					"羅蘭德"+HelperFunction.MaleGenderStr, //Roland
					"山謬爾"+HelperFunction.MaleGenderStr, //Samuel
					"史蒂夫"+HelperFunction.MaleGenderStr, //Steve
					"辛克萊"+HelperFunction.MaleGenderStr, //Sinclair
					"史蒂芬"+HelperFunction.MaleGenderStr, //Steven
					"所羅門"+HelperFunction.MaleGenderStr, //Solomon
					"司各脫"+HelperFunction.MaleGenderStr, //Scott
					"斯坦萊"+HelperFunction.MaleGenderStr, //Stanley
					"史蒂華"+HelperFunction.MaleGenderStr, //Stewart
					"史都華"+HelperFunction.MaleGenderStr, //Stuart
					"特倫斯"+HelperFunction.MaleGenderStr, //Terence
					"西奧多"+HelperFunction.MaleGenderStr, //Theodore
					"特雷弗"+HelperFunction.MaleGenderStr, //Trevor
					"湯瑪斯"+HelperFunction.MaleGenderStr, //Thomas
					"帝莫西"+HelperFunction.MaleGenderStr, //Timothy
					"特洛伊"+HelperFunction.MaleGenderStr, //Troy
					"泰倫斯"+HelperFunction.MaleGenderStr, //Terry
					"維維安"+HelperFunction.MaleGenderStr, //Vivian
					"文森特"+HelperFunction.MaleGenderStr, //Vincent
					"華爾特"+HelperFunction.MaleGenderStr, //Walter
					"偉斯理"+HelperFunction.MaleGenderStr, //Wesley
					"威爾伯"+HelperFunction.MaleGenderStr, //Wilbur
					"華萊士"+HelperFunction.MaleGenderStr, //Wallace
					"溫斯敦"+HelperFunction.MaleGenderStr, //Winston
					"威利斯"+HelperFunction.MaleGenderStr //Willis
				};

	/// <summary>
	/// English male nicknames, 162 entries like the Chinese and Japanese male tables. The trailing
	/// comments are plain labels the code never reads, and RandomName never uses an index from one
	/// table on another. So the three tables only need the same order for a person keeping them in
	/// step by eye. Nothing checks for repeated entries. A string listed twice is drawn with twice
	/// the chance of any other, 2 in 162 instead of 1 in 162.
	/// </summary>
	static string[] maleNameEn = new string[]{
					"Adolf"+HelperFunction.MaleGenderStr, //Alfred
					"Alvin"+HelperFunction.MaleGenderStr, //Alvin
					"Anselm"+HelperFunction.MaleGenderStr, //Anselm
					"Angus"+HelperFunction.MaleGenderStr, //Angus
					"Arnold"+HelperFunction.MaleGenderStr, //Arnold
					"Abel"+HelperFunction.MaleGenderStr, //Abel
					"Albin"+HelperFunction.MaleGenderStr, //Albin
					"Andrew"+HelperFunction.MaleGenderStr, //Andrew
					"Anthony"+HelperFunction.MaleGenderStr, //Anthony
					"Auberon"+HelperFunction.MaleGenderStr, //Auberon
					"Abner"+HelperFunction.MaleGenderStr, //Abner
					"Alden"+HelperFunction.MaleGenderStr, //Alden
					"Amos"+HelperFunction.MaleGenderStr, //Amos
					"Albert"+HelperFunction.MaleGenderStr, //Albert
					"Antony"+HelperFunction.MaleGenderStr, //Antony
					"Aubrey"+HelperFunction.MaleGenderStr, //Aubrey
					"Baldwin"+HelperFunction.MaleGenderStr, //Baldwin
					"Barnaby"+HelperFunction.MaleGenderStr, //Barnaby
					"Basil"+HelperFunction.MaleGenderStr, //Basil
					"Bernard"+HelperFunction.MaleGenderStr, //Bernard
					"Brad"+HelperFunction.MaleGenderStr, //Brad
					"Brian"+HelperFunction.MaleGenderStr, //Brian
					"Boris"+HelperFunction.MaleGenderStr, //Boris
					"Brandon"+HelperFunction.MaleGenderStr, //Brandon
					"Bruce"+HelperFunction.MaleGenderStr, //Bruce
					"Bryan"+HelperFunction.MaleGenderStr, //Bryan
					"Benjamin"+HelperFunction.MaleGenderStr, //Benjamin
					"Brendan"+HelperFunction.MaleGenderStr, //Brendan
					"Carlton"+HelperFunction.MaleGenderStr, //Carlton
					"Charles"+HelperFunction.MaleGenderStr, //Charles
					"Clark"+HelperFunction.MaleGenderStr, //Clark
					"Clare"+HelperFunction.MaleGenderStr, //Clare
					"Clive"+HelperFunction.MaleGenderStr, //Clive
					"Craig"+HelperFunction.MaleGenderStr, //Craig
					"Cecil"+HelperFunction.MaleGenderStr, //Cecil
					"Chris"+HelperFunction.MaleGenderStr, //Chris
					"Claude"+HelperFunction.MaleGenderStr, //Claude
					"Constant"+HelperFunction.MaleGenderStr, //Constant
					"Cliff"+HelperFunction.MaleGenderStr, //Cliff
					"Clyde"+HelperFunction.MaleGenderStr, //Clyde
					"Clement"+HelperFunction.MaleGenderStr, //Clement
					"Curtis"+HelperFunction.MaleGenderStr, //Curtis
					"Clint"+HelperFunction.MaleGenderStr, //Clint
					"Cyril"+HelperFunction.MaleGenderStr, //Cyril
					"Dennis"+HelperFunction.MaleGenderStr, //Dennis
					"Daniel"+HelperFunction.MaleGenderStr, //Daniel
					"Darrell"+HelperFunction.MaleGenderStr, //Darrell
					"Derek"+HelperFunction.MaleGenderStr, //Derek
					"Dudley"+HelperFunction.MaleGenderStr, //Dudley
					"Dustin"+HelperFunction.MaleGenderStr, //Dustin
					"Dermot"+HelperFunction.MaleGenderStr, //Dermot
					"Donald"+HelperFunction.MaleGenderStr, //Donald
					"Dwight"+HelperFunction.MaleGenderStr, //Dwight
					"Edmund"+HelperFunction.MaleGenderStr, //Edmund
					"Eliot"+HelperFunction.MaleGenderStr, //Eliot
					"Emlyn"+HelperFunction.MaleGenderStr, //Emlyn
					"Edward"+HelperFunction.MaleGenderStr, //Edward
					"Enoch"+HelperFunction.MaleGenderStr, //Enoch
					"Errol"+HelperFunction.MaleGenderStr, //Errol
					"Edgar"+HelperFunction.MaleGenderStr, //Edgar
					"Edwin"+HelperFunction.MaleGenderStr, //Edwin
					"Eric"+HelperFunction.MaleGenderStr, //Eric
					"Frankie"+HelperFunction.MaleGenderStr, //Frankie
					"Fergus"+HelperFunction.MaleGenderStr, //Fergus
					"Frank"+HelperFunction.MaleGenderStr, //Frank
					"Fred"+HelperFunction.MaleGenderStr, //Fred
					"Gaston"+HelperFunction.MaleGenderStr, //Gaston
					"Geoffrey"+HelperFunction.MaleGenderStr, //Geoffrey
					"Geraint"+HelperFunction.MaleGenderStr, //Geraint
					"Gerard"+HelperFunction.MaleGenderStr, //Gerard
					"Greg"+HelperFunction.MaleGenderStr, //Greg
					"Grant"+HelperFunction.MaleGenderStr, //Grant
					"Gerald"+HelperFunction.MaleGenderStr, //Gerald
					"Gilbert"+HelperFunction.MaleGenderStr, //Gilbert
					"Godfrey"+HelperFunction.MaleGenderStr, //Godfrey
					"Graeme"+HelperFunction.MaleGenderStr, //Graeme
					"Gareth"+HelperFunction.MaleGenderStr, //Gareth
					"Giles"+HelperFunction.MaleGenderStr, //Giles
					"Gideon"+HelperFunction.MaleGenderStr, //Gideon
					"Howard"+HelperFunction.MaleGenderStr, //Howard
					"Howell"+HelperFunction.MaleGenderStr, //Howell
					"Humphry"+HelperFunction.MaleGenderStr, //Humphry
					"Harold"+HelperFunction.MaleGenderStr, //Harold
					"Herbert"+HelperFunction.MaleGenderStr, //Herbert
					"Hubert"+HelperFunction.MaleGenderStr, //Hubert
					"Hector"+HelperFunction.MaleGenderStr, //Hector
					"Horace"+HelperFunction.MaleGenderStr, //Horace
					"Hilary"+HelperFunction.MaleGenderStr, //Hilary
					"Humphrey"+HelperFunction.MaleGenderStr, //Humphrey
					"Isaac"+HelperFunction.MaleGenderStr, //Isaac
					"Jarvis"+HelperFunction.MaleGenderStr, //Jarvis
					"James"+HelperFunction.MaleGenderStr, //James
					"Jasper"+HelperFunction.MaleGenderStr, //Jasper
					"Jeffrey"+HelperFunction.MaleGenderStr, //Jeffrey
					"Jonathan"+HelperFunction.MaleGenderStr, //Jonathan
					"Joshua"+HelperFunction.MaleGenderStr, //Joshua
					"Julius"+HelperFunction.MaleGenderStr, //Julius
					"Jeremy"+HelperFunction.MaleGenderStr, //Jeremy
					"Julian"+HelperFunction.MaleGenderStr, //Julian
					"Jerome"+HelperFunction.MaleGenderStr, //Jerome
					"Joseph"+HelperFunction.MaleGenderStr, //Joseph
					"Justin"+HelperFunction.MaleGenderStr, //Justin
					"Kenneth"+HelperFunction.MaleGenderStr, //Kenneth
					"Lewis"+HelperFunction.MaleGenderStr, //Lewis
					"Laurence"+HelperFunction.MaleGenderStr, //Laurence
					"Leslie"+HelperFunction.MaleGenderStr, //Leslie
					"Liam"+HelperFunction.MaleGenderStr, //Liam
					"Louis"+HelperFunction.MaleGenderStr, //Louis
					"Leonard"+HelperFunction.MaleGenderStr, //Leonard
					"Lester"+HelperFunction.MaleGenderStr, //Lester
					"Maurice"+HelperFunction.MaleGenderStr, //Maurice
					"Miles"+HelperFunction.MaleGenderStr, //Miles
					"Mitchell"+HelperFunction.MaleGenderStr, //Mitchell
					"Marshall"+HelperFunction.MaleGenderStr, //Marshall
					"Milton"+HelperFunction.MaleGenderStr, //Milton
					"Morris"+HelperFunction.MaleGenderStr, //Morris
					"Nigel"+HelperFunction.MaleGenderStr, //Nigel
					"Norman"+HelperFunction.MaleGenderStr, //Norman
					"Nelson"+HelperFunction.MaleGenderStr, //Nelson
					"Norbert"+HelperFunction.MaleGenderStr, //Norbert
					"Oliver"+HelperFunction.MaleGenderStr, //Oliver
					"Oscar"+HelperFunction.MaleGenderStr, //Oscar
					"Osmond"+HelperFunction.MaleGenderStr, //Osmond
					"Padraic"+HelperFunction.MaleGenderStr, //Padraic
					"Pearce"+HelperFunction.MaleGenderStr, //Pearce
					"Patrick"+HelperFunction.MaleGenderStr, //Patrick
					"Philip"+HelperFunction.MaleGenderStr, //Philip
					"Pius"+HelperFunction.MaleGenderStr, //Pius
					"Rex"+HelperFunction.MaleGenderStr, //Rex
					"Rodney"+HelperFunction.MaleGenderStr, //Rodney
					"Ronald"+HelperFunction.MaleGenderStr, //Ronald
					"Rufus"+HelperFunction.MaleGenderStr, //Rufus
					"Ralph"+HelperFunction.MaleGenderStr, //Ralph
					"Raphael"+HelperFunction.MaleGenderStr, //Raphael
					"Rupert"+HelperFunction.MaleGenderStr, //Rupert
					"Randolf"+HelperFunction.MaleGenderStr, //Randolf
					"Rudolph"+HelperFunction.MaleGenderStr, //Rudolph
					"Roland"+HelperFunction.MaleGenderStr, //Roland
					"Samuel"+HelperFunction.MaleGenderStr, //Samuel
					"Steve"+HelperFunction.MaleGenderStr, //Steve
					"Sinclair"+HelperFunction.MaleGenderStr, //Sinclair
					"Steven"+HelperFunction.MaleGenderStr, //Steven
					"Solomon"+HelperFunction.MaleGenderStr, //Solomon
					"Scott"+HelperFunction.MaleGenderStr, //Scott
					"Stanley"+HelperFunction.MaleGenderStr, //Stanley
					"Stewart"+HelperFunction.MaleGenderStr, //Stewart
					"Stuart"+HelperFunction.MaleGenderStr, //Stuart
					"Terence"+HelperFunction.MaleGenderStr, //Terence
					"Theodore"+HelperFunction.MaleGenderStr, //Theodore
					"Trevor"+HelperFunction.MaleGenderStr, //Trevor
					"Thomas"+HelperFunction.MaleGenderStr, //Thomas
					"Timothy"+HelperFunction.MaleGenderStr, //Timothy
					"Troy"+HelperFunction.MaleGenderStr, //Troy
					"Terence"+HelperFunction.MaleGenderStr, //Terry
					"Vivian"+HelperFunction.MaleGenderStr, //Vivian
					"Vincent"+HelperFunction.MaleGenderStr, //Vincent
					"Walter"+HelperFunction.MaleGenderStr, //Walter
					"Wesley"+HelperFunction.MaleGenderStr, //Wesley
					"Wilbur"+HelperFunction.MaleGenderStr, //Wilbur
					"Wallace"+HelperFunction.MaleGenderStr, //Wallace
					"Winston"+HelperFunction.MaleGenderStr, //Winston
					"Willis"+HelperFunction.MaleGenderStr //Willis

				};

	/// <summary>
	/// Japanese male nicknames in katakana, with the male suffix joined on just as in the other
	/// male tables. RandomName reads this array's own Length on every call, so adding or removing a
	/// line needs no other change, and the table does not have to stay the same length as the
	/// Chinese or English lists. Only the current contents matter: each entry is returned exactly
	/// as written, suffix included, with no further processing.
	/// </summary>
	static string[] maleNameJp = new string[]{
				"アドフ"+HelperFunction.MaleGenderStr, //Alfred
				"アルビン"+HelperFunction.MaleGenderStr, //Alvin
				"アスム"+HelperFunction.MaleGenderStr, //Anselm
				"アングス"+HelperFunction.MaleGenderStr, //Angus
				"アルノード"+HelperFunction.MaleGenderStr, //Arnold
				"アベル"+HelperFunction.MaleGenderStr, //Abel
				"アルビン"+HelperFunction.MaleGenderStr, //Albin
				"アンドレ"+HelperFunction.MaleGenderStr, //Andrew
				"アンソニー"+HelperFunction.MaleGenderStr, //Anthony
				"アウベロン"+HelperFunction.MaleGenderStr, //Auberon
				"アブナル"+HelperFunction.MaleGenderStr, //Abner
				"アルデン"+HelperFunction.MaleGenderStr, //Alden
				"アモス"+HelperFunction.MaleGenderStr, //Amos
				"アルバート"+HelperFunction.MaleGenderStr, //Albert
				"アントニ"+HelperFunction.MaleGenderStr, //Antony
				"アウブレイ"+HelperFunction.MaleGenderStr, //Aubrey
				"バールフェン"+HelperFunction.MaleGenderStr, //Baldwin
				"バーナビ"+HelperFunction.MaleGenderStr, //Barnaby
				"バーシル"+HelperFunction.MaleGenderStr, //Basil
				"バーナルド"+HelperFunction.MaleGenderStr, //Bernard
				"ブラド"+HelperFunction.MaleGenderStr, //Brad
				"ブライン"+HelperFunction.MaleGenderStr, //Brian
				"ボーリス"+HelperFunction.MaleGenderStr, //Boris
				"プランドン"+HelperFunction.MaleGenderStr, //Brandon
				"ブルース"+HelperFunction.MaleGenderStr, //Bruce
				"ブライアン"+HelperFunction.MaleGenderStr, //Bryan
				"ベンジャミン"+HelperFunction.MaleGenderStr, //Benjamin
				"ブレンダン"+HelperFunction.MaleGenderStr, //Brendan
				"カルトン"+HelperFunction.MaleGenderStr, //Carlton
				"チャリス"+HelperFunction.MaleGenderStr, //Charles
				"クラク"+HelperFunction.MaleGenderStr, //Clark
				"クラル"+HelperFunction.MaleGenderStr, //Clare
				"クラフ"+HelperFunction.MaleGenderStr, //Clive
				"クライグ"+HelperFunction.MaleGenderStr, //Craig
				"セシル"+HelperFunction.MaleGenderStr, //Cecil
				"クリス"+HelperFunction.MaleGenderStr, //Chris
				"クラウド"+HelperFunction.MaleGenderStr, //Claude
				"コンスタント"+HelperFunction.MaleGenderStr, //Constant
				"クリフ"+HelperFunction.MaleGenderStr, //Cliff
				"クライド"+HelperFunction.MaleGenderStr, //Clyde
				"クレモント"+HelperFunction.MaleGenderStr, //Clement
				"クォーティス"+HelperFunction.MaleGenderStr, //Curtis
				"クリント"+HelperFunction.MaleGenderStr, //Clint
				"サイリル"+HelperFunction.MaleGenderStr, //Cyril
				"デンニス"+HelperFunction.MaleGenderStr, //Dennis
				"ダンニエル"+HelperFunction.MaleGenderStr, //Daniel
				"ダーレル"+HelperFunction.MaleGenderStr, //Darrell
				"デレク"+HelperFunction.MaleGenderStr, //Derek
				"ドドレイ"+HelperFunction.MaleGenderStr, //Dudley
				"ヅスチン"+HelperFunction.MaleGenderStr, //Dustin
				"デーモト"+HelperFunction.MaleGenderStr, //Dermot
				"ドンナル"+HelperFunction.MaleGenderStr, //Donald
				"ディト"+HelperFunction.MaleGenderStr, //Dwight
				"エドモント"+HelperFunction.MaleGenderStr, //Edmund
				"エリオト"+HelperFunction.MaleGenderStr, //Eliot
				"エムリン"+HelperFunction.MaleGenderStr, //Emlyn
				"エドワー"+HelperFunction.MaleGenderStr, //Edward
				"エノック"+HelperFunction.MaleGenderStr, //Enoch
				"エロール"+HelperFunction.MaleGenderStr, //Errol
				"エドガー"+HelperFunction.MaleGenderStr, //Edgar
				"エドウィン"+HelperFunction.MaleGenderStr, //Edwin
				"エリック"+HelperFunction.MaleGenderStr, //Eric
				"フランキー"+HelperFunction.MaleGenderStr, //Frankie
				"フェグス"+HelperFunction.MaleGenderStr, //Fergus
				"フランク"+HelperFunction.MaleGenderStr, //Frank
				"フレイド"+HelperFunction.MaleGenderStr, //Fred
				"ガストン"+HelperFunction.MaleGenderStr, //Gaston
				"ギォフレイ"+HelperFunction.MaleGenderStr, //Geoffrey
				"ゲラント"+HelperFunction.MaleGenderStr, //Geraint
				"ジェラルド"+HelperFunction.MaleGenderStr, //Gerard
				"グレグ"+HelperFunction.MaleGenderStr, //Greg
				"グラント"+HelperFunction.MaleGenderStr, //Grant
				"ゲラルド"+HelperFunction.MaleGenderStr, //Gerald
				"ギルバート"+HelperFunction.MaleGenderStr, //Gilbert
				"ゴトフレイ"+HelperFunction.MaleGenderStr, //Godfrey
				"グラエム"+HelperFunction.MaleGenderStr, //Graeme
				"ガレツ"+HelperFunction.MaleGenderStr, //Gareth
				"ギレス"+HelperFunction.MaleGenderStr, //Giles
				"ギデオン"+HelperFunction.MaleGenderStr, //Gideon
				"ホーワド"+HelperFunction.MaleGenderStr, //Howard
				"ホーワル"+HelperFunction.MaleGenderStr, //Howell
				"フムフリ"+HelperFunction.MaleGenderStr, //Humphry
				"ハロド"+HelperFunction.MaleGenderStr, //Harold
				"ハーバート"+HelperFunction.MaleGenderStr, //Herbert
				"フバート"+HelperFunction.MaleGenderStr, //Hubert
				"ヘクトー"+HelperFunction.MaleGenderStr, //Hector
				"ホラス"+HelperFunction.MaleGenderStr, //Horace
				"ヒラリ"+HelperFunction.MaleGenderStr, //Hilary
				"フムフレイ"+HelperFunction.MaleGenderStr, //Humphrey
				"イザック"+HelperFunction.MaleGenderStr, //Isaac
				"ザーヴィス"+HelperFunction.MaleGenderStr, //Jarvis
				"ジャムス"+HelperFunction.MaleGenderStr, //James
				"ジャスパー"+HelperFunction.MaleGenderStr, //Jasper
				"ジェフレイ"+HelperFunction.MaleGenderStr, //Jeffrey
				"ジョーナサン"+HelperFunction.MaleGenderStr, //Jonathan
				"ジョーシュア"+HelperFunction.MaleGenderStr, //Joshua
				"ジュリウス"+HelperFunction.MaleGenderStr, //Julius
				"ジェレミー"+HelperFunction.MaleGenderStr, //Jeremy
				"ジュリアン"+HelperFunction.MaleGenderStr, //Julian
				"ジェローム"+HelperFunction.MaleGenderStr, //Jerome
				"ジョセフ"+HelperFunction.MaleGenderStr, //Joseph
				"ジャスティン"+HelperFunction.MaleGenderStr, //Justin
				"エアロビクス"+HelperFunction.MaleGenderStr, //Kenneth
				"ルイス"+HelperFunction.MaleGenderStr, //Lewis
				"ローレンス"+HelperFunction.MaleGenderStr, //Laurence
				"レスリー"+HelperFunction.MaleGenderStr, //Leslie
				"リアム"+HelperFunction.MaleGenderStr, //Liam
				"ルイ"+HelperFunction.MaleGenderStr, //Louis
				"レナード"+HelperFunction.MaleGenderStr, //Leonard
				"レスター"+HelperFunction.MaleGenderStr, //Lester
				"モーリス"+HelperFunction.MaleGenderStr, //Maurice
				"マイルズ"+HelperFunction.MaleGenderStr, //Miles
				"ミッチェル"+HelperFunction.MaleGenderStr, //Mitchell
				"マーシャル"+HelperFunction.MaleGenderStr, //Marshall
				"ミルトン"+HelperFunction.MaleGenderStr, //Milton
				"モリス"+HelperFunction.MaleGenderStr, //Morris
				"ナイジェル"+HelperFunction.MaleGenderStr, //Nigel
				"ノーマン"+HelperFunction.MaleGenderStr, //Norman
				"ネルソン"+HelperFunction.MaleGenderStr, //Nelson
				"ノルベルト"+HelperFunction.MaleGenderStr, //Norbert
				"オリバー"+HelperFunction.MaleGenderStr, //Oliver
				"オスカー"+HelperFunction.MaleGenderStr, //Oscar
				"オズモンド"+HelperFunction.MaleGenderStr, //Osmond
				"パドレイク"+HelperFunction.MaleGenderStr, //Padraic
				"ピアース"+HelperFunction.MaleGenderStr, //Pearce
				"パトリック"+HelperFunction.MaleGenderStr, //Patrick
				"フィリップ"+HelperFunction.MaleGenderStr, //Philip
				"ピウス"+HelperFunction.MaleGenderStr, //Pius
				"レックス"+HelperFunction.MaleGenderStr, //Rex
				"ロドニー"+HelperFunction.MaleGenderStr, //Rodney
				"ロナルド"+HelperFunction.MaleGenderStr, //Ronald
				"ルーファス"+HelperFunction.MaleGenderStr, //Rufus
				"ラルフ"+HelperFunction.MaleGenderStr, //Ralph
				"ラファエル"+HelperFunction.MaleGenderStr, //Raphael
				"ルパート"+HelperFunction.MaleGenderStr, //Rupert
				"ランドルフ"+HelperFunction.MaleGenderStr, //Randolf
				"ルドルフ"+HelperFunction.MaleGenderStr, //Rudolph
				"ローランド"+HelperFunction.MaleGenderStr, //Roland
				"サミュエル"+HelperFunction.MaleGenderStr, //Samuel
				"スティーブ"+HelperFunction.MaleGenderStr, //Steve
				"シンクレア"+HelperFunction.MaleGenderStr, //Sinclair
				"スティーブン"+HelperFunction.MaleGenderStr, //Steven
				"ソロモン"+HelperFunction.MaleGenderStr, //Solomon
				"スコット"+HelperFunction.MaleGenderStr, //Scott
				"スタンリー"+HelperFunction.MaleGenderStr, //Stanley
				"スチュアート"+HelperFunction.MaleGenderStr, //Stewart
				"スチュアート"+HelperFunction.MaleGenderStr, //Stuart
				"テレンス"+HelperFunction.MaleGenderStr, //Terence
				"セオドア"+HelperFunction.MaleGenderStr, //Theodore
				"トレバー"+HelperFunction.MaleGenderStr, //Trevor
				"トーマス"+HelperFunction.MaleGenderStr, //Thomas
				"オオアワガエリ"+HelperFunction.MaleGenderStr, //Timothy
				"トロイ"+HelperFunction.MaleGenderStr, //Troy
				"テレンス"+HelperFunction.MaleGenderStr, //Terry
				"ビビアン"+HelperFunction.MaleGenderStr, //Vivian
				"ヴィンセント"+HelperFunction.MaleGenderStr, //Vincent
				"ウォルター"+HelperFunction.MaleGenderStr, //Walter
				"ウェスリー"+HelperFunction.MaleGenderStr, //Wesley
				"ウィルバー"+HelperFunction.MaleGenderStr, //Wilbur
				"ウォリス"+HelperFunction.MaleGenderStr, //Wallace
				"ウィンストン"+HelperFunction.MaleGenderStr, //Winston
				"ウィリス"+HelperFunction.MaleGenderStr //Willis

				};

	/// <summary>
	/// Chinese female nicknames, 148 entries, each ending in the female suffix rather than the male
	/// one. This table and the Chinese male table serve as the default for any language value other
	/// than the two that RandomName tests. The female tables are shorter than the male ones, so
	/// each female name is drawn with probability 1/148, about 0.68%, against 1/162, about 0.62%,
	/// for each male name.
	/// </summary>
	static string[] femaleName = new string[]{
					"愛麗絲"+HelperFunction.FeMaleGenderStr, //Alice
					"安妮塔"+HelperFunction.FeMaleGenderStr, //Anita
					"安西婭"+HelperFunction.FeMaleGenderStr, //Anthea
					"愛麗蓀"+HelperFunction.FeMaleGenderStr, //Allson
					"安琪拉"+HelperFunction.FeMaleGenderStr, //Angela
					"艾蓓夏"+HelperFunction.FeMaleGenderStr, //Aspasia
					"艾佛絲"+HelperFunction.FeMaleGenderStr, //Avis
					"阿加莎"+HelperFunction.FeMaleGenderStr, //Agatha
					"愛曼達"+HelperFunction.FeMaleGenderStr, //Amanda
					"安妮特"+HelperFunction.FeMaleGenderStr, //Annette
					"奧黛麗"+HelperFunction.FeMaleGenderStr, //Audrey
					"愛妮莎"+HelperFunction.FeMaleGenderStr, //Althea
					"芭布絲"+HelperFunction.FeMaleGenderStr, //Babs
					"貝里爾"+HelperFunction.FeMaleGenderStr, //Beryl
					"布倫達"+HelperFunction.FeMaleGenderStr, //Brenda
					"芭芭拉"+HelperFunction.FeMaleGenderStr, //Barbara
					"比琳達"+HelperFunction.FeMaleGenderStr, //Belinda
					"卡彌拉"+HelperFunction.FeMaleGenderStr, //Camilla
					"凱薩琳"+HelperFunction.FeMaleGenderStr, //Catherine
					"塞西莉"+HelperFunction.FeMaleGenderStr, //Cecily
					"夏洛特"+HelperFunction.FeMaleGenderStr, //Charlotte
					"克洛伊"+HelperFunction.FeMaleGenderStr, //Chloe
					"克萊爾"+HelperFunction.FeMaleGenderStr, //Clare
					"凱蒂達"+HelperFunction.FeMaleGenderStr, //Candida
					"可瑞納"+HelperFunction.FeMaleGenderStr, //Corinna
					"坎迪絲"+HelperFunction.FeMaleGenderStr, //Candice
					"卡洛琳"+HelperFunction.FeMaleGenderStr, //Caroline
					"西莉婭"+HelperFunction.FeMaleGenderStr, //Celia
					"克里絲"+HelperFunction.FeMaleGenderStr, //Chris
					"辛西亞"+HelperFunction.FeMaleGenderStr, //Cynthia
					"謝里爾"+HelperFunction.FeMaleGenderStr, //Cheryl
					"克里西"+HelperFunction.FeMaleGenderStr, //Chrissie
					"克利奧"+HelperFunction.FeMaleGenderStr, //Cleo
					"黛博拉"+HelperFunction.FeMaleGenderStr, //Deborah
					"黛安娜"+HelperFunction.FeMaleGenderStr, //Diana
					"桃樂絲"+HelperFunction.FeMaleGenderStr, //Doris
					"丹尼絲"+HelperFunction.FeMaleGenderStr, //Denise
					"朵勒絲"+HelperFunction.FeMaleGenderStr, //Dorothy
					"達夫妮"+HelperFunction.FeMaleGenderStr, //Daphne
					"迪莉亞"+HelperFunction.FeMaleGenderStr, //Delia
					"愛薾莎"+HelperFunction.FeMaleGenderStr, //Elsa
					"愛蜜莉"+HelperFunction.FeMaleGenderStr, //Emily
					"愛塞爾"+HelperFunction.FeMaleGenderStr, //Ethel
					"伊迪絲"+HelperFunction.FeMaleGenderStr, //Edith
					"伊萊恩"+HelperFunction.FeMaleGenderStr, //Elaine
					"伊萊扎"+HelperFunction.FeMaleGenderStr, //Eliza
					"愛爾西"+HelperFunction.FeMaleGenderStr, //Elsie
					"尤妮絲"+HelperFunction.FeMaleGenderStr, //Eunice
					"伊芙琳"+HelperFunction.FeMaleGenderStr, //Evelyn
					"愛德娜"+HelperFunction.FeMaleGenderStr, //Edna
					"愛莉諾"+HelperFunction.FeMaleGenderStr, //Eleanor
					"愛里卡"+HelperFunction.FeMaleGenderStr, //Erica
					"弗洛拉"+HelperFunction.FeMaleGenderStr, //Flora
					"弗朗基"+HelperFunction.FeMaleGenderStr, //Frankie
					"費歐娜"+HelperFunction.FeMaleGenderStr, //Fiona
					"法妮達"+HelperFunction.FeMaleGenderStr, //Frieda
					"弗雷達"+HelperFunction.FeMaleGenderStr, //Freda
					"葛瑞絲"+HelperFunction.FeMaleGenderStr, //Grace
					"喬治娜"+HelperFunction.FeMaleGenderStr, //Georgina
					"吉利恩"+HelperFunction.FeMaleGenderStr, //Gillian
					"格倫達"+HelperFunction.FeMaleGenderStr, //Glenda
					"格雷西"+HelperFunction.FeMaleGenderStr, //Gracie
					"喬治亞"+HelperFunction.FeMaleGenderStr, //Georgia
					"愛絲莉"+HelperFunction.FeMaleGenderStr, //Ashley
					"希爾達"+HelperFunction.FeMaleGenderStr, //Hilda
					"黑茲爾"+HelperFunction.FeMaleGenderStr, //Hazel
					"喜諾莉"+HelperFunction.FeMaleGenderStr, //Hilary
					"愛里絲"+HelperFunction.FeMaleGenderStr, //Iris
					"芝美瑪"+HelperFunction.FeMaleGenderStr, //Jemima
					"賈妮絲"+HelperFunction.FeMaleGenderStr, //Janice
					"喬絲琳"+HelperFunction.FeMaleGenderStr, //Jocelyn
					"茱麗葉"+HelperFunction.FeMaleGenderStr, //Juliet
					"珍妮德"+HelperFunction.FeMaleGenderStr, //Janet
					"喬安娜"+HelperFunction.FeMaleGenderStr, //Joanna
					"約瑟芬"+HelperFunction.FeMaleGenderStr, //Josephine
					"喬伊思"+HelperFunction.FeMaleGenderStr, //Joyce
					"茱莉亞"+HelperFunction.FeMaleGenderStr, //Julia
					"賈貴琳"+HelperFunction.FeMaleGenderStr, //Jacqueline
					"珍妮弗"+HelperFunction.FeMaleGenderStr, //Jennifer
					"潔西卡"+HelperFunction.FeMaleGenderStr, //Jessica
					"喬安妮"+HelperFunction.FeMaleGenderStr, //Joanne
					"茱迪思"+HelperFunction.FeMaleGenderStr, //Judith
					"凱瑟琳"+HelperFunction.FeMaleGenderStr, //Kathleen
					"金柏莉"+HelperFunction.FeMaleGenderStr, //Kimberly
					"凱薩琳"+HelperFunction.FeMaleGenderStr, //Katharine
					"萊絲莉"+HelperFunction.FeMaleGenderStr, //Lesley
					"洛伊絲"+HelperFunction.FeMaleGenderStr, //Lois
					"路易莎"+HelperFunction.FeMaleGenderStr, //Louisa
					"露辛達"+HelperFunction.FeMaleGenderStr, //Lucinda
					"莉維亞"+HelperFunction.FeMaleGenderStr, //Livia
					"路易絲"+HelperFunction.FeMaleGenderStr, //Louise
					"莉絲麗"+HelperFunction.FeMaleGenderStr, //Leslie
					"露西亞"+HelperFunction.FeMaleGenderStr, //Lucia
					"莉迪亞"+HelperFunction.FeMaleGenderStr, //Lydia
					"露西爾"+HelperFunction.FeMaleGenderStr, //Lucile
					"瑪麗安"+HelperFunction.FeMaleGenderStr, //Marian
					"梅莉莎"+HelperFunction.FeMaleGenderStr, //Melissa
					"莫尼卡"+HelperFunction.FeMaleGenderStr, //Monica
					"梅布爾"+HelperFunction.FeMaleGenderStr, //Mabel
					"瑪西亞"+HelperFunction.FeMaleGenderStr, //Marcia
					"瑪杰里"+HelperFunction.FeMaleGenderStr, //Margery
					"瑪丁娜"+HelperFunction.FeMaleGenderStr, //Martina
					"美拉尼"+HelperFunction.FeMaleGenderStr, //Melanie
					"米雪兒"+HelperFunction.FeMaleGenderStr, //Michelle
					"莫伊拉"+HelperFunction.FeMaleGenderStr, //Moira
					"繆里爾"+HelperFunction.FeMaleGenderStr, //Muriel
					"瑪德琳"+HelperFunction.FeMaleGenderStr, //Madeleine
					"瑪麗亞"+HelperFunction.FeMaleGenderStr, //Maria
					"瑪里琳"+HelperFunction.FeMaleGenderStr, //Marilyn
					"美拉妮"+HelperFunction.FeMaleGenderStr, //Melanie
					"梅維絲"+HelperFunction.FeMaleGenderStr, //Mavis
					"美林達"+HelperFunction.FeMaleGenderStr, //Melinda
					"米蘭達"+HelperFunction.FeMaleGenderStr, //Miranda
					"納塔莉"+HelperFunction.FeMaleGenderStr, //Natalie
					"妮寇兒"+HelperFunction.FeMaleGenderStr, //Nicole
					"納塔莎"+HelperFunction.FeMaleGenderStr, //Natasha
					"納迪亞"+HelperFunction.FeMaleGenderStr, //Nadia
					"蕾娃米"+HelperFunction.FeMaleGenderStr, //Naomi
					"尼古拉"+HelperFunction.FeMaleGenderStr, //Nicola
					"奧莉弗"+HelperFunction.FeMaleGenderStr, //Olive
					"潘蜜拉"+HelperFunction.FeMaleGenderStr, //Pamela
					"菲莉帕"+HelperFunction.FeMaleGenderStr, //Philippa
					"麗貝卡"+HelperFunction.FeMaleGenderStr, //Rebecca
					"羅伯塔"+HelperFunction.FeMaleGenderStr, //Roberta
					"羅莎琳"+HelperFunction.FeMaleGenderStr, //Rosalyn
					"菲妮絲"+HelperFunction.FeMaleGenderStr, //Phyllis
					"羅莎莉"+HelperFunction.FeMaleGenderStr, //Rosalie
					"西維亞"+HelperFunction.FeMaleGenderStr, //Sylvia
					"桑德拉"+HelperFunction.FeMaleGenderStr, //Sandra
					"索尼亞"+HelperFunction.FeMaleGenderStr, //Sonia
					"蘇菲亞"+HelperFunction.FeMaleGenderStr, //Sophia
					"史黛拉"+HelperFunction.FeMaleGenderStr, //Stella
					"蘇姍娜"+HelperFunction.FeMaleGenderStr, //Susanna
					"賽羅美"+HelperFunction.FeMaleGenderStr, //Salome
					"薩曼莎"+HelperFunction.FeMaleGenderStr, //Samantha
					"西維亞"+HelperFunction.FeMaleGenderStr, //Silvia
					"特里莎"+HelperFunction.FeMaleGenderStr, //Teresa
					"賽妮亞"+HelperFunction.FeMaleGenderStr, //Thalia
					"特魯迪"+HelperFunction.FeMaleGenderStr, //Trudie
					"塞爾瑪"+HelperFunction.FeMaleGenderStr, //Thelma
					"太比莎"+HelperFunction.FeMaleGenderStr, //Tabitha
					"崔西亞"+HelperFunction.FeMaleGenderStr, //Tricia
					"厄林拉"+HelperFunction.FeMaleGenderStr, //Ursula
					"瓦萊利"+HelperFunction.FeMaleGenderStr, //Valerie
					"維奧拉"+HelperFunction.FeMaleGenderStr, //Viola
					"維維恩"+HelperFunction.FeMaleGenderStr, //Vivien
					"瓦內薩"+HelperFunction.FeMaleGenderStr, //Vanessa
					"伊馮娜"+HelperFunction.FeMaleGenderStr //Yvonne
				};

	/// <summary>
	/// English female nicknames, 148 entries in the same label order as the Chinese female list.
	/// Each string is fixed when the class's fields are set up. Strings are immutable, so a later
	/// change to whatever HelperFunction.FeMaleGenderStr yields is not reflected here. Every entry
	/// keeps the suffix text that existed when the array was built.
	/// </summary>
	static string[] femaleNameEn = new string[]{
					"Alice"+HelperFunction.FeMaleGenderStr, //Alice
					"Anita"+HelperFunction.FeMaleGenderStr, //Anita
					"Anthea"+HelperFunction.FeMaleGenderStr, //Anthea
					"Allson"+HelperFunction.FeMaleGenderStr, //Allson
					"Angela"+HelperFunction.FeMaleGenderStr, //Angela
					"Aspasia"+HelperFunction.FeMaleGenderStr, //Aspasia
					"Avis"+HelperFunction.FeMaleGenderStr, //Avis
					"Agatha"+HelperFunction.FeMaleGenderStr, //Agatha
					"Amanda"+HelperFunction.FeMaleGenderStr, //Amanda
					"Annette"+HelperFunction.FeMaleGenderStr, //Annette
					"Audrey"+HelperFunction.FeMaleGenderStr, //Audrey
					"Althea"+HelperFunction.FeMaleGenderStr, //Althea
					"Babs"+HelperFunction.FeMaleGenderStr, //Babs
					"Beryl"+HelperFunction.FeMaleGenderStr, //Beryl
					"Brenda"+HelperFunction.FeMaleGenderStr, //Brenda
					"Barbara"+HelperFunction.FeMaleGenderStr, //Barbara
					"Belinda"+HelperFunction.FeMaleGenderStr, //Belinda
					"Camilla"+HelperFunction.FeMaleGenderStr, //Camilla
					"Catherine"+HelperFunction.FeMaleGenderStr, //Catherine
					"Cecily"+HelperFunction.FeMaleGenderStr, //Cecily
					"Charlotte"+HelperFunction.FeMaleGenderStr, //Charlotte
					"Chloe"+HelperFunction.FeMaleGenderStr, //Chloe
					"Clare"+HelperFunction.FeMaleGenderStr, //Clare
					"Candida"+HelperFunction.FeMaleGenderStr, //Candida
					"Corinna"+HelperFunction.FeMaleGenderStr, //Corinna
					"Candice"+HelperFunction.FeMaleGenderStr, //Candice
					"Caroline"+HelperFunction.FeMaleGenderStr, //Caroline
					"Celia"+HelperFunction.FeMaleGenderStr, //Celia
					"Chris"+HelperFunction.FeMaleGenderStr, //Chris
					"Cynthia"+HelperFunction.FeMaleGenderStr, //Cynthia
					"Cheryl"+HelperFunction.FeMaleGenderStr, //Cheryl
					"Chrissie"+HelperFunction.FeMaleGenderStr, //Chrissie
					"Cleo"+HelperFunction.FeMaleGenderStr, //Cleo
					"Deborah"+HelperFunction.FeMaleGenderStr, //Deborah
					"Diana"+HelperFunction.FeMaleGenderStr, //Diana
					"Doris"+HelperFunction.FeMaleGenderStr, //Doris
					"Denise"+HelperFunction.FeMaleGenderStr, //Denise
					"Dorothy"+HelperFunction.FeMaleGenderStr, //Dorothy
					"Daphne"+HelperFunction.FeMaleGenderStr, //Daphne
					"Delia"+HelperFunction.FeMaleGenderStr, //Delia
					"Elsa"+HelperFunction.FeMaleGenderStr, //Elsa
					"Emily"+HelperFunction.FeMaleGenderStr, //Emily
					"Ethel"+HelperFunction.FeMaleGenderStr, //Ethel
					"Edith"+HelperFunction.FeMaleGenderStr, //Edith
					"Elaine"+HelperFunction.FeMaleGenderStr, //Elaine
					"Eliza"+HelperFunction.FeMaleGenderStr, //Eliza
					"Elsie"+HelperFunction.FeMaleGenderStr, //Elsie
					"Eunice"+HelperFunction.FeMaleGenderStr, //Eunice
					"Evelyn"+HelperFunction.FeMaleGenderStr, //Evelyn
					"Edna"+HelperFunction.FeMaleGenderStr, //Edna
					"Eleanor"+HelperFunction.FeMaleGenderStr, //Eleanor
					"Erica"+HelperFunction.FeMaleGenderStr, //Erica
					"Flora"+HelperFunction.FeMaleGenderStr, //Flora
					"Frankie"+HelperFunction.FeMaleGenderStr, //Frankie
					"Fiona"+HelperFunction.FeMaleGenderStr, //Fiona
					"Frieda"+HelperFunction.FeMaleGenderStr, //Frieda
					"Freda"+HelperFunction.FeMaleGenderStr, //Freda
					"Grace"+HelperFunction.FeMaleGenderStr, //Grace
					"Georgina"+HelperFunction.FeMaleGenderStr, //Georgina
					"Gillian"+HelperFunction.FeMaleGenderStr, //Gillian
					"Glenda"+HelperFunction.FeMaleGenderStr, //Glenda
					"Gracie"+HelperFunction.FeMaleGenderStr, //Gracie
					"Georgia"+HelperFunction.FeMaleGenderStr, //Georgia
					"Ashley"+HelperFunction.FeMaleGenderStr, //Ashley
					"Hilda"+HelperFunction.FeMaleGenderStr, //Hilda
					"Hazel"+HelperFunction.FeMaleGenderStr, //Hazel
					"Hilary"+HelperFunction.FeMaleGenderStr, //Hilary
					"Iris"+HelperFunction.FeMaleGenderStr, //Iris
					"Jemima"+HelperFunction.FeMaleGenderStr, //Jemima
					"Janice"+HelperFunction.FeMaleGenderStr, //Janice
					"Jocelyn"+HelperFunction.FeMaleGenderStr, //Jocelyn
					"Juliet"+HelperFunction.FeMaleGenderStr, //Juliet
					"Janet"+HelperFunction.FeMaleGenderStr, //Janet
					"Joanna"+HelperFunction.FeMaleGenderStr, //Joanna
					"Josephine"+HelperFunction.FeMaleGenderStr, //Josephine
					"Joyce"+HelperFunction.FeMaleGenderStr, //Joyce
					"Julia"+HelperFunction.FeMaleGenderStr, //Julia
					"Jacqueline"+HelperFunction.FeMaleGenderStr, //Jacqueline
					"Jennifer"+HelperFunction.FeMaleGenderStr, //Jennifer
					"Jessica"+HelperFunction.FeMaleGenderStr, //Jessica
					"Joanne"+HelperFunction.FeMaleGenderStr, //Joanne
					"Judith"+HelperFunction.FeMaleGenderStr, //Judith
					"Kathleen"+HelperFunction.FeMaleGenderStr, //Kathleen
					"Kimberly"+HelperFunction.FeMaleGenderStr, //Kimberly
					"Katharine"+HelperFunction.FeMaleGenderStr, //Katharine
					"Lesley"+HelperFunction.FeMaleGenderStr, //Lesley
					"Lois"+HelperFunction.FeMaleGenderStr, //Lois
					"Louisa"+HelperFunction.FeMaleGenderStr, //Louisa
					"Lucinda"+HelperFunction.FeMaleGenderStr, //Lucinda
					"Livia"+HelperFunction.FeMaleGenderStr, //Livia
					"Louise"+HelperFunction.FeMaleGenderStr, //Louise
					"Leslie"+HelperFunction.FeMaleGenderStr, //Leslie
					"Lucia"+HelperFunction.FeMaleGenderStr, //Lucia
					"Lydia"+HelperFunction.FeMaleGenderStr, //Lydia
					"Lucile"+HelperFunction.FeMaleGenderStr, //Lucile
					"Marian"+HelperFunction.FeMaleGenderStr, //Marian
					"Melissa"+HelperFunction.FeMaleGenderStr, //Melissa
					"Monica"+HelperFunction.FeMaleGenderStr, //Monica
					"Mabel"+HelperFunction.FeMaleGenderStr, //Mabel
					"Marcia"+HelperFunction.FeMaleGenderStr, //Marcia
					"Margery"+HelperFunction.FeMaleGenderStr, //Margery
					"Martina"+HelperFunction.FeMaleGenderStr, //Martina
					"Melanie"+HelperFunction.FeMaleGenderStr, //Melanie
					"Michelle"+HelperFunction.FeMaleGenderStr, //Michelle
					"Moira"+HelperFunction.FeMaleGenderStr, //Moira
					"Muriel"+HelperFunction.FeMaleGenderStr, //Muriel
					"Madeleine"+HelperFunction.FeMaleGenderStr, //Madeleine
					"Maria"+HelperFunction.FeMaleGenderStr, //Maria
					"Marilyn"+HelperFunction.FeMaleGenderStr, //Marilyn
					"Melanie"+HelperFunction.FeMaleGenderStr, //Melanie
					"Mavis"+HelperFunction.FeMaleGenderStr, //Mavis
					"Melinda"+HelperFunction.FeMaleGenderStr, //Melinda
					"Miranda"+HelperFunction.FeMaleGenderStr, //Miranda
					"Natalie"+HelperFunction.FeMaleGenderStr, //Natalie
					"Nicole"+HelperFunction.FeMaleGenderStr, //Nicole
					"Natasha"+HelperFunction.FeMaleGenderStr, //Natasha
					"Nadia"+HelperFunction.FeMaleGenderStr, //Nadia
					"Naomi"+HelperFunction.FeMaleGenderStr, //Naomi
					"Nicola"+HelperFunction.FeMaleGenderStr, //Nicola
					"Olive"+HelperFunction.FeMaleGenderStr, //Olive
					"Pamela"+HelperFunction.FeMaleGenderStr, //Pamela
					"Philippa"+HelperFunction.FeMaleGenderStr, //Philippa
					"Rebecca"+HelperFunction.FeMaleGenderStr, //Rebecca
					"Roberta"+HelperFunction.FeMaleGenderStr, //Roberta
					"Rosalyn"+HelperFunction.FeMaleGenderStr, //Rosalyn
					"Phyllis"+HelperFunction.FeMaleGenderStr, //Phyllis
					"Rosalie"+HelperFunction.FeMaleGenderStr, //Rosalie
					"Sylvia"+HelperFunction.FeMaleGenderStr, //Sylvia
					"Sandra"+HelperFunction.FeMaleGenderStr, //Sandra
					"Sonia"+HelperFunction.FeMaleGenderStr, //Sonia
					"Sophia"+HelperFunction.FeMaleGenderStr, //Sophia
					"Stella"+HelperFunction.FeMaleGenderStr, //Stella
					"Susanna"+HelperFunction.FeMaleGenderStr, //Susanna
					"Salome"+HelperFunction.FeMaleGenderStr, //Salome
					"Samantha"+HelperFunction.FeMaleGenderStr, //Samantha
					"Silvia"+HelperFunction.FeMaleGenderStr, //Silvia
					"Teresa"+HelperFunction.FeMaleGenderStr, //Teresa
					"Thalia"+HelperFunction.FeMaleGenderStr, //Thalia
					"Trudie"+HelperFunction.FeMaleGenderStr, //Trudie
					"Thelma"+HelperFunction.FeMaleGenderStr, //Thelma
					"Tabitha"+HelperFunction.FeMaleGenderStr, //Tabitha
					"Tricia"+HelperFunction.FeMaleGenderStr, //Tricia
					"Ursula"+HelperFunction.FeMaleGenderStr, //Ursula
					"Valerie"+HelperFunction.FeMaleGenderStr, //Valerie
					"Viola"+HelperFunction.FeMaleGenderStr, //Viola
					"Vivien"+HelperFunction.FeMaleGenderStr, //Vivien
					"Vanessa"+HelperFunction.FeMaleGenderStr, //Vanessa
					"Yvonne"+HelperFunction.FeMaleGenderStr //Yvonne
				};

	/// <summary>
	/// Japanese female nicknames, 148 entries, read only by the Japanese branch of RandomName when
	/// the gender code is anything other than 1. As with every table here, the returned value is
	/// the whole stored string, name and suffix together. Any caller that measures, trims or
	/// compares the name therefore works on the suffix as well.
	/// </summary>
	static string[] femaleNameJp = new string[]{
					"アリス"+HelperFunction.FeMaleGenderStr, //Alice
					"アンニタ"+HelperFunction.FeMaleGenderStr, //Anita
					"アンシア"+HelperFunction.FeMaleGenderStr, //Anthea
					"アリソン"+HelperFunction.FeMaleGenderStr, //Allson
					"アンジェラ"+HelperFunction.FeMaleGenderStr, //Angela
					"アスパシア"+HelperFunction.FeMaleGenderStr, //Aspasia
					"エイビス"+HelperFunction.FeMaleGenderStr, //Avis
					"アガサ"+HelperFunction.FeMaleGenderStr, //Agatha
					"アマンダ"+HelperFunction.FeMaleGenderStr, //Amanda
					"アネット"+HelperFunction.FeMaleGenderStr, //Annette
					"オードリー"+HelperFunction.FeMaleGenderStr, //Audrey
					"アルテア"+HelperFunction.FeMaleGenderStr, //Althea
					"バブス"+HelperFunction.FeMaleGenderStr, //Babs
					"ベリル"+HelperFunction.FeMaleGenderStr, //Beryl
					"ブレンダ"+HelperFunction.FeMaleGenderStr, //Brenda
					"バーバラ"+HelperFunction.FeMaleGenderStr, //Barbara
					"ベリンダ"+HelperFunction.FeMaleGenderStr, //Belinda
					"カミラ"+HelperFunction.FeMaleGenderStr, //Camilla
					"キャサリン"+HelperFunction.FeMaleGenderStr, //Catherine
					"セシリー"+HelperFunction.FeMaleGenderStr, //Cecily
					"シャーロット"+HelperFunction.FeMaleGenderStr, //Charlotte
					"クロエ"+HelperFunction.FeMaleGenderStr, //Chloe
					"クレア"+HelperFunction.FeMaleGenderStr, //Clare
					"カンジダ"+HelperFunction.FeMaleGenderStr, //Candida
					"コリーナ"+HelperFunction.FeMaleGenderStr, //Corinna
					"キャンディス"+HelperFunction.FeMaleGenderStr, //Candice
					"キャロライン"+HelperFunction.FeMaleGenderStr, //Caroline
					"セリア"+HelperFunction.FeMaleGenderStr, //Celia
					"クリス"+HelperFunction.FeMaleGenderStr, //Chris
					"シンシア"+HelperFunction.FeMaleGenderStr, //Cynthia
					"シェリル"+HelperFunction.FeMaleGenderStr, //Cheryl
					"クリスマス"+HelperFunction.FeMaleGenderStr, //Chrissie
					"クリーオ"+HelperFunction.FeMaleGenderStr, //Cleo
					"デボラ"+HelperFunction.FeMaleGenderStr, //Deborah
					"ダイアナ"+HelperFunction.FeMaleGenderStr, //Diana
					"ドリス"+HelperFunction.FeMaleGenderStr, //Doris
					"デニス"+HelperFunction.FeMaleGenderStr, //Denise
					"ドロシー"+HelperFunction.FeMaleGenderStr, //Dorothy
					"ダフネ"+HelperFunction.FeMaleGenderStr, //Daphne
					"デリア"+HelperFunction.FeMaleGenderStr, //Delia
					"エルザ"+HelperFunction.FeMaleGenderStr, //Elsa
					"エミリー"+HelperFunction.FeMaleGenderStr, //Emily
					"エセル"+HelperFunction.FeMaleGenderStr, //Ethel
					"エディス"+HelperFunction.FeMaleGenderStr, //Edith
					"エレイン"+HelperFunction.FeMaleGenderStr, //Elaine
					"イライザ"+HelperFunction.FeMaleGenderStr, //Eliza
					"エルシー"+HelperFunction.FeMaleGenderStr, //Elsie
					"ユーニス"+HelperFunction.FeMaleGenderStr, //Eunice
					"エブリン"+HelperFunction.FeMaleGenderStr, //Evelyn
					"エドナ"+HelperFunction.FeMaleGenderStr, //Edna
					"エレノア"+HelperFunction.FeMaleGenderStr, //Eleanor
					"エリカ"+HelperFunction.FeMaleGenderStr, //Erica
					"フローラ"+HelperFunction.FeMaleGenderStr, //Flora
					"フランキー"+HelperFunction.FeMaleGenderStr, //Frankie
					"フィオナ"+HelperFunction.FeMaleGenderStr, //Fiona
					"フリーダ"+HelperFunction.FeMaleGenderStr, //Frieda
					"フリーダ"+HelperFunction.FeMaleGenderStr, //Freda
					"グレース"+HelperFunction.FeMaleGenderStr, //Grace
					"ジョージナ"+HelperFunction.FeMaleGenderStr, //Georgina
					"ジリアン"+HelperFunction.FeMaleGenderStr, //Gillian
					"グレンダ"+HelperFunction.FeMaleGenderStr, //Glenda
					"グレイシー"+HelperFunction.FeMaleGenderStr, //Gracie
					"グルジア"+HelperFunction.FeMaleGenderStr, //Georgia
					"アシュリー"+HelperFunction.FeMaleGenderStr, //Ashley
					"ヒルダ"+HelperFunction.FeMaleGenderStr, //Hilda
					"ヘイゼル"+HelperFunction.FeMaleGenderStr, //Hazel
					"ヒラリー"+HelperFunction.FeMaleGenderStr, //Hilary
					"アイリス"+HelperFunction.FeMaleGenderStr, //Iris
					"ジェミマ"+HelperFunction.FeMaleGenderStr, //Jemima
					"ジャニス"+HelperFunction.FeMaleGenderStr, //Janice
					"ジョセリン"+HelperFunction.FeMaleGenderStr, //Jocelyn
					"ジュリエット"+HelperFunction.FeMaleGenderStr, //Juliet
					"ジャネット"+HelperFunction.FeMaleGenderStr, //Janet
					"ジョアンナ"+HelperFunction.FeMaleGenderStr, //Joanna
					"ジョセフィン"+HelperFunction.FeMaleGenderStr, //Josephine
					"ジョイス"+HelperFunction.FeMaleGenderStr, //Joyce
					"ジュリア"+HelperFunction.FeMaleGenderStr, //Julia
					"ジャクリーン"+HelperFunction.FeMaleGenderStr, //Jacqueline
					"ジェニファー"+HelperFunction.FeMaleGenderStr, //Jennifer
					"ジェシカ"+HelperFunction.FeMaleGenderStr, //Jessica
					"ジョアン"+HelperFunction.FeMaleGenderStr, //Joanne
					"ジュディス"+HelperFunction.FeMaleGenderStr, //Judith
					"キャスリーン"+HelperFunction.FeMaleGenderStr, //Kathleen
					"キンバリー"+HelperFunction.FeMaleGenderStr, //Kimberly
					"キャサリン"+HelperFunction.FeMaleGenderStr, //Katharine
					"レズリー"+HelperFunction.FeMaleGenderStr, //Lesley
					"ロイス"+HelperFunction.FeMaleGenderStr, //Lois
					"ルイザ"+HelperFunction.FeMaleGenderStr, //Louisa
					"ルシンダ"+HelperFunction.FeMaleGenderStr, //Lucinda
					"リヴィア"+HelperFunction.FeMaleGenderStr, //Livia
					"ルイーズ"+HelperFunction.FeMaleGenderStr, //Louise
					"レスリー"+HelperFunction.FeMaleGenderStr, //Leslie
					"ルチア"+HelperFunction.FeMaleGenderStr, //Lucia
					"リディア"+HelperFunction.FeMaleGenderStr, //Lydia
					"ルシール"+HelperFunction.FeMaleGenderStr, //Lucile
					"マリアン"+HelperFunction.FeMaleGenderStr, //Marian
					"メリッサ"+HelperFunction.FeMaleGenderStr, //Melissa
					"モニカ"+HelperFunction.FeMaleGenderStr, //Monica
					"マーベル"+HelperFunction.FeMaleGenderStr, //Mabel
					"マルシア"+HelperFunction.FeMaleGenderStr, //Marcia
					"マージェリー"+HelperFunction.FeMaleGenderStr, //Margery
					"マルチナ"+HelperFunction.FeMaleGenderStr, //Martina
					"メラニ"+HelperFunction.FeMaleGenderStr, //Melanie
					"ミシェル"+HelperFunction.FeMaleGenderStr, //Michelle
					"モイラ"+HelperFunction.FeMaleGenderStr, //Moira
					"ミュリエル"+HelperFunction.FeMaleGenderStr, //Muriel
					"マドレーヌ"+HelperFunction.FeMaleGenderStr, //Madeleine
					"マリア"+HelperFunction.FeMaleGenderStr, //Maria
					"マリリン"+HelperFunction.FeMaleGenderStr, //Marilyn
					"メラニ"+HelperFunction.FeMaleGenderStr, //Melanie
					"メイビス"+HelperFunction.FeMaleGenderStr, //Mavis
					"メリンダ"+HelperFunction.FeMaleGenderStr, //Melinda
					"ミランダ"+HelperFunction.FeMaleGenderStr, //Miranda
					"ナタリー"+HelperFunction.FeMaleGenderStr, //Natalie
					"ニコール"+HelperFunction.FeMaleGenderStr, //Nicole
					"ナターシャ"+HelperFunction.FeMaleGenderStr, //Natasha
					"ナディア"+HelperFunction.FeMaleGenderStr, //Nadia
					"ナオミ"+HelperFunction.FeMaleGenderStr, //Naomi
					"ニコラ"+HelperFunction.FeMaleGenderStr, //Nicola
					"オリーブ"+HelperFunction.FeMaleGenderStr, //Olive
					"パメラ"+HelperFunction.FeMaleGenderStr, //Pamela
					"フィリッパ"+HelperFunction.FeMaleGenderStr, //Philippa
					"レベッカ"+HelperFunction.FeMaleGenderStr, //Rebecca
					"ロベルタ"+HelperFunction.FeMaleGenderStr, //Roberta
					"ロザリン"+HelperFunction.FeMaleGenderStr, //Rosalyn
					"フィリス"+HelperFunction.FeMaleGenderStr, //Phyllis
					"ロザリー"+HelperFunction.FeMaleGenderStr, //Rosalie
					"シルビア"+HelperFunction.FeMaleGenderStr, //Sylvia
					"サンドラ"+HelperFunction.FeMaleGenderStr, //Sandra
					"ソニア"+HelperFunction.FeMaleGenderStr, //Sonia
					"ソフィア"+HelperFunction.FeMaleGenderStr, //Sophia
					"ステラ"+HelperFunction.FeMaleGenderStr, //Stella
					"スザンナ"+HelperFunction.FeMaleGenderStr, //Susanna
					"サロメ"+HelperFunction.FeMaleGenderStr, //Salome
					"サマンサ"+HelperFunction.FeMaleGenderStr, //Samantha
					"シルビア"+HelperFunction.FeMaleGenderStr, //Silvia
					"テレサ"+HelperFunction.FeMaleGenderStr, //Teresa
					"タリア"+HelperFunction.FeMaleGenderStr, //Thalia
					"トゥルーディ"+HelperFunction.FeMaleGenderStr, //Trudie
					"セルマ"+HelperFunction.FeMaleGenderStr, //Thelma
					"タビサ"+HelperFunction.FeMaleGenderStr, //Tabitha
					"トリシア"+HelperFunction.FeMaleGenderStr, //Tricia
					"ウルスラ"+HelperFunction.FeMaleGenderStr, //Ursula
					"ヴァレリー"+HelperFunction.FeMaleGenderStr, //Valerie
					"ビオラ"+HelperFunction.FeMaleGenderStr, //Viola
					"ビビアン"+HelperFunction.FeMaleGenderStr, //Vivien
					"ヴァネサ"+HelperFunction.FeMaleGenderStr, //Vanessa
					"イヴォンヌ"+HelperFunction.FeMaleGenderStr //Yvonne
				};

	/// <summary>
	/// Returns one nickname string drawn from the table for the current language and the given
	/// gender code. The result is never built at call time; it is always an existing array element,
	/// so it already carries its suffix. The method keeps no memory of earlier picks, so repeats
	/// are expected. For example, naming 20 males from 162 choices gives roughly a 70% chance that
	/// at least two share a name. It returns only the text, not the index, so a caller cannot map a
	/// stored name to another language's table.
	/// </summary>
	public static string RandomName(int gender)
	{
		// The language value is compared with an exact, case-sensitive string ==, so "EN" or
		// "en-US" do not match and fall through to the Chinese tables. A null language also falls
		// through, because string == returns false against null instead of throwing. The setting
		// is read again for the "jp" test and can be read twice per call. A language change made
		// between calls only affects the names drawn after it.
		if (SystemSettings.SettingData.instance.language == "en")
		{
			// Only the exact value 1 selects the male table, so 0, 2 and -1 all get a female name.
			// The same test appears again in each language branch. Changing how gender is coded
			// therefore means editing all three places to keep them the same.
			if (gender==1)
			{
				// The integer overload of Random.Range excludes its upper bound, so Range(0, 162)
				// yields 0 through 161, and passing Length directly can never index past the end.
				// The class is written out in full because both System and UnityEngine are
				// imported, and a bare Random would be ambiguous and fail to compile. Draws share
				// Unity's global random state, so seeding it with Random.InitState elsewhere makes
				// the sequence of names repeat.
				return maleNameEn[UnityEngine.Random.Range(0,maleNameEn.Length)];
			}
			else{
				// Every gender code other than 1 reaches here. Range(0, 148) returns an index from
				// 0 to 147. If this array were emptied, Range(0, 0) would return 0 and the lookup
				// would throw IndexOutOfRangeException, so each table must keep at least one
				// entry.
				return femaleNameEn[UnityEngine.Random.Range(0,femaleNameEn.Length)];	
			}
		}
        else if (SystemSettings.SettingData.instance.language == "jp")
        {
			// Reached only when the language is exactly "jp". The gender test works the same way
			// as in the English branch, with 1 choosing male.
			if (gender==1)
			{
				// Draws from the Japanese male table using its own Length, so a length mismatch
				// with the other male tables causes no error.
				return maleNameJp[UnityEngine.Random.Range(0,maleNameJp.Length)];
			}
			else{
				// Japanese female pick, covering every gender code other than 1, with an index
				// range of 0 to 147.
				return femaleNameJp[UnityEngine.Random.Range(0,femaleNameJp.Length)];	
			}
		}
        else
		{
			// The fallback branch covers every language value except exactly "en" and "jp",
			// including null or unset values. Whatever the setting holds, the method always
			// returns some name and never fails on an unknown language.
			if (gender==1)
			{
				// Chinese male pick, the result for gender code 1 under any language value that is
				// not "en" or "jp".
				return maleName[UnityEngine.Random.Range(0,maleName.Length)];
			}
			else{
				// Chinese female pick. Because it sits in both fallback paths, it is the result
				// for any gender code other than 1 combined with any language value other than
				// "en" or "jp".
				return femaleName[UnityEngine.Random.Range(0,femaleName.Length)];	
			}
		}
	}
}

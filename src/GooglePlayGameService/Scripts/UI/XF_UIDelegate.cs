using UnityEngine;

// XF_Button 클릭 콜백
public delegate void delegate_OnClickBtn(GameObject clicked);

// XF_ListControl.Sort 비교 함수
public delegate int sort_Compare(GameObject a, GameObject b);

// LogoPanelScene 이 끝났을때 호출
public delegate void delegate_void();

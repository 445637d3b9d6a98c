// SwEventManager 의 이벤트 델리게이트
public delegate void SwEvent_void();
public delegate void SwEvent_dg<T>(T obj);

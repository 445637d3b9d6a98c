// 친구 패널들이 using 하는 클라이언트 공용 네임스페이스 (이 코드에서 쓰는 타입은 없다)
namespace ClientCommon { }

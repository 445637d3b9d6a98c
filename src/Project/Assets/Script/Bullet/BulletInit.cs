using UnityEngine;

// 발사 정보 : 총알을 만든 쪽이 SendMessage("RecvInit")로 넘긴다 (Bullet, Bomb, BulletNavigation)
public struct BulletInit
{
    public int          nType;          // BulletInfo 인덱스 (0부터)
    public int          nTrack;         // 발사한 라인
    public float        fSpeed;         // 발사한 쪽의 이동 속도 (사거리에 더함)
    public float        fAttack;        // 발사한 쪽의 공격력
    public GameObject   oPlayer;        // 발사한 오브젝트
}

/*
 * Spins the tower's top and, every waitTimeMax seconds, throws its four reused bullets outward in
 * a cross that follows the top's current angle.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ShooyingTower : MonoBehaviour
{
    public GameObject topPart; 
    public GameObject bulletsTransform;
    public float speed;
    private float waitTime;
    public float waitTimeMax;
    public List<GameObject> bulletsList=new List<GameObject>(); 
    
    void Start()
    {

        for(int i = 0; i < 4; i++)
        {
            GameObject _bullet = Instantiate(AssetsCantroller.Self.bullet, bulletsTransform.transform.position, Quaternion.identity);
            _bullet.transform.SetParent(bulletsTransform.transform);
            bulletsList.Add(_bullet);
        }

    }

    // Update is called once per frame
    void Update()
    {
        // The turn rate, in degrees per second, grows with the game's max speed.
        topPart.transform.Rotate(Vector3.forward * (speed+GameController.Self.maxGameSpeed) * Time.deltaTime);
        waitTime -= Time.deltaTime;
        if(waitTime <= 0)
        {
            float ang = topPart.transform.rotation.eulerAngles.z * Mathf.Deg2Rad;

            Vector3 _pos = Vector3.zero;

            for (int i = 0; i < 4; i++)
            {
                // Bullets are 90 degrees apart and aim at (cos, -1.5, sin) times 5; at angle 0,
                // bullet 0 goes to (5, -7.5, 0) and bullet 1 to (0, -7.5, 5).
                float x = Mathf.Sin(ang + (Mathf.PI / 2) * i);
                float z = Mathf.Cos(ang + (Mathf.PI / 2) * i);

                _pos = new Vector3(z, -1.5f, x) * 5;
                // Each volley first snaps the bullet back to the launch point, so the same four
                // objects serve every shot.
                bulletsList[i].transform.position = bulletsTransform.transform.position;
                bulletsList[i].transform.DOLocalMoveX(_pos.x, speed * 0.9f).SetEase(Ease.Linear);
                bulletsList[i].transform.DOLocalMoveZ(_pos.z, speed * 0.9f).SetEase(Ease.Linear);
                // Linear x and z with an InQuad y make the bullet drop faster as it flies, over
                // speed times 0.9 seconds.
                bulletsList[i].transform.DOLocalMoveY(_pos.y, speed * 0.9f).SetEase(Ease.InQuad);
            }
            waitTime = waitTimeMax;
        }
    }
}

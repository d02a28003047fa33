/*
 * A camera controller, marked obsolete, whose SpringJoint is tied to the player's Rigidbody and
 * which reorients the camera every Update according to the chosen Style. HeadToPlayer yaws toward
 * the player, and AllignToPlayer matches the player's forward yaw. The two track styles move the
 * camera along the negated surface normal of the player's cell. They keep its current horizontal
 * distance and height gap, then yaw it back toward the player.
 */
using UnityEngine;

namespace RALNEZO
{
    [System.Obsolete("Deprecated. use CameraControl2 instead")]
    public class CameraControl : MonoBehaviour
    {
        public enum Style
        {
            HeadToPlayer,
            AllignToPlayer,
            AllignToTrack,
            AllignToTrack2
        }

        Transform xForm;
        public Style style;

        void Start()
        {
            xForm = this.transform;
            SpringJoint sj = GetComponent<SpringJoint>();
            // A SpringJoint on this object is required; it gets tied to the player's Rigidbody.
            sj.connectedBody = Player.Inst.transform.GetComponent<Rigidbody>();

        }

        void Update()
        {
            switch (this.style)
            {
                case Style.HeadToPlayer:
                    HeadToPlayer();
                    break;
                case Style.AllignToPlayer:
                    AllignToPlayer();
                    break;
                case Style.AllignToTrack:
                    AllignToTrack();
                    break;
                case Style.AllignToTrack2:
                    AllignToTrack2();
                    break;
            }
        }

        void HeadToPlayer()
        {
            Vector3 dirToPlayer = Player.Inst.transform.position - xForm.position;
            
            // Flattening to the XZ plane means only yaw changes; pitch and roll are kept.
            dirToPlayer.y = 0;
            dirToPlayer.Normalize();

            Vector3 camRotation = xForm.eulerAngles;
            camRotation.y = Utility.DirToDegree(dirToPlayer);
            xForm.eulerAngles = camRotation;
        }

        void AllignToPlayer()
        {
            Vector3 playerForward = PlayerStock.Inst.transform.forward;

            playerForward.y = 0;
            playerForward.Normalize();

            Vector3 camRotation = xForm.eulerAngles;
            camRotation.y = Utility.DirToDegree(playerForward);
            xForm.eulerAngles = camRotation;
        }

        void AllignToTrack()
        {
            PlayerStock playerStock = PlayerStock.Inst;

            Cell cell = playerStock.cell;

            if (null == cell)
            {
                return;
            }

            Vector3 playerPos = playerStock.transform.position;
            
            // No change while the player has no cell or is off the cell surface.
            if (false == cell.IsOnSurface(playerPos, true) )
            {
                return;
            }

            Vector3 snappedPos, normal;
            cell.SnapToCenter(playerPos, out snappedPos, out normal);
            Vector3 curCamPos = xForm.position;

            // The height gap is taken as absolute, so it is added upward even when the camera was
            // below the player.
            float verOffset = Mathf.Abs(playerPos.y - curCamPos.y);

            Vector3 triPlayerPos = new Vector3(playerPos.x,0, playerPos.z);
            Vector3 triCamPos = new Vector3(curCamPos.x, 0, curCamPos.z);
            float curTriDist = Vector3.Distance(triPlayerPos, triCamPos);

            normal *= -1f;
            // The camera goes out along the negated surface normal at its current horizontal
            // distance. Example: normal (1,0,0), distance 5 and height gap 2 put it at player +
            // (-5, 2, 0), then it is yawed toward +x.
            Vector3 newCameraDir = normal * curTriDist;
            newCameraDir.y += verOffset;
            xForm.position = playerPos + newCameraDir;

            Vector3 invDir = newCameraDir * -1f;
            invDir.y = 0;
            invDir.Normalize();
            Vector3 camRot = xForm.eulerAngles;
            camRot.y = Utility.DirToDegree(invDir);
            xForm.eulerAngles = camRot;
        }

        /// <summary>
        /// 현재 카메라로 부터 플레이어 차량까지의 횡거리를 유지한채
        /// 플레이어 차량 지면법선을 바라보는 방식.
        /// </summary>
        void AllignToTrack2()
        {
            PlayerStock playerStock = PlayerStock.Inst;

            Cell cell = playerStock.cell;

            if (null == cell)
            {
                return;
            }

            Vector3 playerPos = playerStock.transform.position;
            Vector3 curCamPos = xForm.position;

            Vector3 snappedPos, normal;
            // Unlike AllignToTrack, the normal comes from snapping the camera's position, and
            // there is no on-surface check.
            cell.SnapToCenter(curCamPos, out snappedPos, out normal);

            float verOffset = Mathf.Abs(playerPos.y - curCamPos.y);

            Vector3 triPlayerPos = new Vector3(playerPos.x, 0, playerPos.z);
            Vector3 triCamPos = new Vector3(curCamPos.x, 0, curCamPos.z);
            float curTriDist = Vector3.Distance(triPlayerPos, triCamPos);

            normal *= -1;
            Vector3 newCameraDir = normal * curTriDist;
            newCameraDir.y += verOffset;

            xForm.position = playerPos + newCameraDir;

            Vector3 invDir = newCameraDir * -1;
            invDir.y = 0;
            invDir.Normalize();
            Vector3 camRot = xForm.eulerAngles;
            camRot.y = Utility.DirToDegree(invDir);
            xForm.eulerAngles = camRot;
        }
    }
}

/*
 * Holds per-jump settings in parallel lists indexed by jump number, and on Awake registers a JumpC
 * state with the Actor on the same GameObject. AddJump and RemoveJump change jumpCount and every
 * list together, so each list keeps jumpCount entries at matching indices.
 */
using System.Collections.Generic;
using UnityEngine;

public class JumpProperties : MonoBehaviour
{
  public int jumpCount;
  public List<float> force = new List<float>();
  public List<float> terminalVelocity = new List<float>();
  public float initialDelayGravity;
  public List<float> delayBeforeGravityEngages = new List<float>();
  public List<float> gravityScale = new List<float>();
  public List<string> animationName = new List<string>();
  public List<string> audioClipName = new List<string>();

  public JumpProperties()
  {
  }

  public void Awake()
  {
    Actor component = GetComponent<Actor>();
    component.AddState(new JumpC(component, this));
  }

  public void AddJump()
  {
    ++jumpCount;
    force.Add(0.0f);
    terminalVelocity.Add(0.0f);
    delayBeforeGravityEngages.Add(0.0f);
    gravityScale.Add(0.0f);
    animationName.Add(string.Empty);
    audioClipName.Add(string.Empty);
  }

  public void RemoveJump(int index)
  {
    --jumpCount;
    force.RemoveAt(index);
    terminalVelocity.RemoveAt(index);
    delayBeforeGravityEngages.RemoveAt(index);
    gravityScale.RemoveAt(index);
    animationName.RemoveAt(index);
    audioClipName.RemoveAt(index);
  }

  public void Refresh()
  {
    // Fills audioClipName with jumpCount blank entries only when it is empty, so JumpC can index
    // it like the other lists.
    if (audioClipName.Count != 0)
      return;
    for (int index = 0; index < jumpCount; ++index)
      audioClipName.Add(string.Empty);
  }
}

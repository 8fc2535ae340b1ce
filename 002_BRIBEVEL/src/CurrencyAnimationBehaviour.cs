/*
 * Plays a currency fly-in effect. Run spawns up to maxAmount copies of a gem or coin prefab at
 * origin. Spawn gives each copy a DOTween sequence that bursts it to a random point near origin
 * and then flies it to destination. FinishSprite pays out the amount in integer chunks as each
 * copy lands. Awake must have created the collections and Setup must be called before RunGems or
 * RunCoins; every sequence uses this object as its id so Cleanup can stop them together.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class CurrencyAnimationBehaviour : MonoBehaviour
{
    [SerializeField]
    private Camera camera;
    [SerializeField]
    private Currency3D gemPrefab;
    [SerializeField]
    private Currency3D coinPrefab;
    [SerializeField]
    private Transform nodeLabel;
    [SerializeField]
    private Text labelAmount;

    /// <summary>
    /// Caps how many sprites are spawned, not how much is paid; the amount is split across the
    /// sprites.
    /// </summary>
    private int maxAmount = 20;
    private int amount;
    /// <summary>
    /// Running fractional total paid out so far; step is each sprite's share of amount.
    /// </summary>
    private float accumulator;
    private float firstAnimationDelay;
    private float secondAnimationDelay;
    private float step;
    private float speedFactor = 1f;
    private Color labelColor = Color.white;
    private Action<int, Vector2> callback;
    private Action completionCallback;
    /// <summary>
    /// Burst radius range around origin, sampled once per sprite in Spawn.
    /// </summary>
    private Distribution spawnDistribution = new Distribution(30, 100);
    private float labelSize = 30f;
    private bool labelEnabled = true;

    private IList<Currency3D> sprites;
    private HashSet<Currency3D> runningSprites;

    private void Awake()
    {
        sprites = new List<Currency3D>();
        runningSprites = new HashSet<Currency3D>();
    }

    /// <summary>
    /// Both points are flattened to z = 0, and any callback set earlier is replaced.
    /// </summary>
    public void Setup(int amount, Vector2 origin, Vector2 destination, Action<int, Vector2> callback)
    {
        this.amount = amount;
        this.origin = new Vector3(origin.x, origin.y, 0f);
        this.destination = new Vector3(destination.x, destination.y, 0f);
        this.callback = callback;
    }
    
    public void SetCompletionCallback(Action completionCallback)
    {
        this.completionCallback = completionCallback;
    }
    
    public void SetCallback(Action<int, Vector2> callback)
    {
        this.callback = callback;
    }

    public void SetDepth(float depth)
    {
        camera.depth = depth;
    }
    
    public void SetLabelColor(Color labelColor)
    {
        this.labelColor = labelColor;
    }
    
    public void SetLabelSize(float size)
    {
        labelSize = size;
    }

    public void SetMaxAmount(int amount)
    {
        maxAmount = amount;
    }
    
    public void SetLabelEnabled(bool enable)
    {
        labelEnabled = enable;
    }

    public void Cleanup()
    {
        // Passing true completes the tweens that carry this id before killing them, rather than
        // just stopping them.
        DOTween.Kill( this, true);
    }

    public void RunGems()
    {
        Run( gemPrefab);
    }

    public void RunCoins()
    {
        Run( coinPrefab);
    }
    
    private void Run(Currency3D prefab)
    {
        // n is clamped to the range 0 to maxAmount, and step = amount / n so the sprites together
        // pay the full amount. Example: amount 50 with maxAmount 20 gives 20 sprites and step 2.5;
        // amount 5 gives 5 sprites and step 1.
        int n = Mathf.Max(0, Mathf.Min(amount, maxAmount));
        step = (float)amount / n;
        
        for (int i = 0; i < n; i++)
        {
            Currency3D sprite = Instantiate(prefab);
            sprite.transform.position = origin;
            sprite.transform.parent = gameObject.transform;
            sprites.Add(sprite);
        }
        
        // And spawn them
        Spawn();
    }
    
    private void Spawn()
    {
        int i = 0;
        foreach (Currency3D sprite in sprites)
        {
            //Randomize initial position and the delay
            Distribution distribution = new Distribution(0, Mathf.PI * 2);
            // Staggers the start delays over speedFactor seconds. With 4 sprites and speedFactor
            // 1, the delays are 0, 0.25, 0.5 and 0.75.
            float rate = 1f * speedFactor * i / sprites.Count;
            float angle = distribution.Next();
            // Random polar offset: an angle in 0 to 2π and a radius in 30 to 100, added to origin
            // to get the burst target.
            Vector3 final = spawnDistribution.Next() * new Vector3(Mathf.Cos(angle), Mathf.Sin(angle));
            final = origin + final;
            
            var seq = DOTween.Sequence();
            seq.AppendInterval(rate + firstAnimationDelay);
            seq.Join(sprite.gameObject.transform.DOMove(final, 0.7f * speedFactor).SetEase(Ease.OutQuad));
            seq.AppendInterval(secondAnimationDelay);
            seq.Append(CreateDestinationAction(sprite, 0.7f));
            // The shared id lets Cleanup find and kill every sequence started here.
            seq.SetId(this);
            i++;
            
            runningSprites.Add(sprite);
        }
        
        // Clearing the list means the next Run spawns only its own sprites; the copies still in
        // flight are tracked in runningSprites.
        sprites.Clear();
    }

    private Sequence CreateDestinationAction(Currency3D sprite, float time, bool withVariance = false)
    {
        Vector2 destination = this.destination;
        Sequence action = DOTween.Sequence();
        action.Append(sprite.gameObject.transform.DOMove(destination, time).SetEase(Ease.InBack));
        action.AppendCallback(() => FinishSprite(sprite));
        
        return action;
    }
    
    private void FinishSprite(Currency3D sprite)
    {
        runningSprites.Remove(sprite);
        // Pays only the whole units crossed by this step. With step 2.5, the accumulator goes
        // 0→2.5 (delta 2), then 2.5→5 (delta 3), and so on, so 20 landings pay exactly 50.
        int prev = (int)accumulator;
        accumulator += step;
        int delta = (int) (accumulator - prev);
        
        if (callback != null && delta > 0)
        {
            callback(delta, (Vector2)sprite.transform.position);
        }
		
        Destroy(sprite.gameObject);

        // Because step is at least 1, only the final landing brings the accumulator within 1 of
        // amount; the tolerance absorbs float rounding.
        if (Mathf.Abs(amount - accumulator) < 1 && completionCallback != null )
        {
            completionCallback();
        }
    }

    /// <summary>
    /// Uniform float sampler over min to max, using UnityEngine.Random.Range.
    /// </summary>
    public class Distribution
    {
        private float min;
        private float max;

        public Distribution(float min, float max)
        {
            this.min = min;
            this.max = max;
        }

        public float Next()
        {
            return Random.Range(min, max);
        }
    }
}

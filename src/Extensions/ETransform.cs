/*
 * Extension methods on Transform that walk a sprite hierarchy to fade SpriteRenderers with
 * DOTween, shift their sortingOrder, collect components and search by name part. Most methods
 * recurse through children before handling the transform itself, so one call affects the whole
 * subtree. GetComponentsInChildrenRecursively fills a stack that FadeRecursively and other callers
 * then drain. ProjectileMotion moves an object along a parabola, but only as far as something
 * steps it, once per frame.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections.Generic;

namespace Extensions
{
    public static class ETransform
    {
        public static void FadeToActiveRecursively(this Transform transform, float endValue, float duration, bool active)
        {
            foreach (Transform child in transform)
            {
                child.FadeToActiveRecursively(endValue, duration, active: true);
            }

            SpriteRenderer sr = transform.GetComponent<SpriteRenderer>();

            if (sr)
            {
                float startValue = sr.color.a;

                // When the fade ends, alpha is restored to its starting value before SetActive, so
                // a sprite that was faded out and hidden shows at its old opacity when it is
                // activated again.
                sr.DOFade(endValue, duration).OnComplete(() =>
                {
                    var color = sr.color;
                    color.a = startValue;
                    sr.color = color;
                    sr.gameObject.SetActive(active);

                });
            }
        }
        /// <summary>
        /// Returns a delayed call of the same duration rather than the separate fades, so callers
        /// get one tween to chain on; killing it does not stop the fades.
        /// </summary>
        public static Tween FadeRecursively(this Transform transform, float endValue, float duration, float? startValue = null)
        {
            Stack<SpriteRenderer> sprRenders = new Stack<SpriteRenderer>();

            // Descendants are stacked first and the object's own renderer is pushed last, so it is
            // popped and faded first.
            transform.GetComponentsInChildrenRecursively<SpriteRenderer>(ref sprRenders);
            SpriteRenderer sr = transform.GetComponent<SpriteRenderer>();
            if (sr)
            {
                sprRenders.Push(sr);
            }

            while (sprRenders.Count != 0)
            {
                SpriteRenderer spriteRenderer = sprRenders.Pop();
                // A given startValue makes every sprite jump to that alpha first, for example 0 to
                // fade everything in from invisible.
                float start = startValue.HasValue ? startValue.Value : spriteRenderer.color.a;
                Color col = spriteRenderer.color;
                col.a = start;
                spriteRenderer.color = col;
                spriteRenderer.DOFade(endValue, duration);
            }

            return DOVirtual.DelayedCall(duration, null);
        }

        /// <summary>
        /// Adds changeDelta to every SpriteRenderer's sortingOrder in the subtree, for example 10
        /// becomes 15 for a delta of 5.
        /// </summary>
        public static void ChangeOrder(this Transform objectTransform, int changeDelta)
        {
            var childCount = objectTransform.childCount;
            if (childCount > 0)
            {
                for (int i = 0; i < childCount; ++i)
                {
                    objectTransform.GetChild(i).ChangeOrder(changeDelta);
                }
            }

            SpriteRenderer spriteRenderer = objectTransform.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                spriteRenderer.sortingOrder += changeDelta;
            }
        }

        /// <summary>
        /// Collects depth-first, leaves out the starting transform and appends to whatever the
        /// stack already holds. Each child's descendants are pushed before the child, so for a
        /// chain A to B to C started at A, popping yields B and then C.
        /// </summary>
        public static void GetComponentsInChildrenRecursively<T>(this Transform transform, ref Stack<T> childrens) where T : Component
        {
            int childrensQuantity = transform.childCount;
            for (int i = 0; i < childrensQuantity; ++i)
            {
                Transform childTransform = transform.GetChild(i);

                T childComponent = childTransform.GetComponent<T>();

                childTransform.GetComponentsInChildrenRecursively<T>(ref childrens);

                if (childComponent)
                {
                    childrens.Push(childComponent);
                }

            }
        }
        /// <summary>
        /// Ищет среди потомков объект, содержащий определённую часть в названии.
        /// </summary>
        public static Transform FindByNamePartInChildren(this Transform transform, string nameContains)
        {
            Transform tempTransform;
            int childrensCount = transform.childCount;
            Stack<Transform> lowChilds = new Stack<Transform>();

            // Ищем в поле зрения потомков данного объекта
            for(int i = 0; i < childrensCount; ++i)
            {
                Transform child = transform.GetChild(i);

                // The match is a case-sensitive substring test, and all direct children are
                // checked before any grandchild.
                if (child.name.Contains(nameContains))
                {
                    return child;
                }

                lowChilds.Push(child);
            }

            // если не нашли рекурсивно проверяем потомков для дальнейшего поиска
            while (lowChilds.Count != 0)
            {
                // Children were stacked in index order, so subtrees are searched from the last
                // child backwards. With children X then Y, a match under Y wins over one under X.
                // The method returns null when nothing matches.
                tempTransform = FindByNamePartInChildren(lowChilds.Pop(), nameContains);

                if (tempTransform)
                {
                    return tempTransform;
                }
            }


            return null;
        }
        /// <summary>
        /// Ищет среди потомков объект, содержащий определённую часть в названии.
        /// Где nameContainsToLower должно быть  в нижнем регистре.
        /// </summary>
        public static Transform FindByNamePartToLowerInChildren(this Transform transform, string nameContainsToLower)
        {
            Transform tempTransform;
            int childrensCount = transform.childCount;
            Stack<Transform> lowChilds = new Stack<Transform>();

            // Ищем в поле зрения потомков данного объекта
            for (int i = 0; i < childrensCount; ++i)
            {
                Transform child = transform.GetChild(i);

                // Only the child name is lowered, so the argument must already be lowercase. An
                // argument of Door never matches.
                if (child.name.ToLower().Contains(nameContainsToLower))
                {
                    return child;
                }

                lowChilds.Push(child);
            }

            // если не нашли рекурсивно проверяем потомков для дальнейшего поиска
            while (lowChilds.Count != 0)
            {
                tempTransform = FindByNamePartToLowerInChildren(lowChilds.Pop(), nameContainsToLower);

                if (tempTransform)
                {
                    return tempTransform;
                }
            }


            return null;
        }

        /// <summary>
        /// Изменяет порядок спрайтов в слое на определённое значение.
        /// </summary>
        /// <param name="value"> Значение перемещения между слоями.</param>
        public static void ChangeOrderRecursively(this Transform transform, int value)
        {
            foreach (Transform child in transform)
            {
                child.ChangeOrderRecursively(value);
            }

            SpriteRenderer spriteRenderer = transform.GetComponent<SpriteRenderer>();

            if (spriteRenderer)
            {
                spriteRenderer.sortingOrder += value;
            }
        }

        public static void ChangeOrderRecursively(this Transform transform, int value, ref List<Transform> ignoreList)
        {
            foreach (Transform child in transform)
            {
                // An ignored child is skipped along with its whole subtree. The transform this is
                // called on is never checked against the list, so it is shifted even when listed.
                if (ignoreList.Contains(child))
                {
                    continue;
                }

                child.ChangeOrderRecursively(value, ref ignoreList);
            }

            SpriteRenderer spriteRenderer = transform.GetComponent<SpriteRenderer>();

            if (spriteRenderer)
            {
                spriteRenderer.sortingOrder += value;
            }
        }

        /// <summary>
        /// Перемещает объект по параболической траектории.
        /// </summary>
        /// <param name="targetPos"> Точка назначения движения.</param>
        /// <param name="offset"> Смещение параболы.</param>
        /// <param name="changeScale"> Должен ли меняться размер объекта.</param>
        /// <param name="nextAction"> Действие после перемещения.</param>
        public static IEnumerator<Transform> ProjectileMotion(this Transform transform,
                                                                Vector2 targetPos,
                                                                Vector2 offset,
                                                                bool changeScale,
                                                                Action nextAction)
        {
            // Speed squared comes from the range formula solved for speed, range times gravity
            // over sin(2 angle), aimed straight at the target. For a target 4 right and 4 up with
            // zero offset and gravity 9.81: angle 45, step about 39.2, vx about 4.43, vy about
            // 8.43.
            float x = targetPos.x - transform.position.x;  // Определяем смещение относительно x
            float ySub = targetPos.y - transform.position.y; // Определяем смещение относительно y
            float angle = Mathf.Atan2(ySub, x) * Mathf.Rad2Deg; // Определяем угол для траектории
            float step = Mathf.Abs(x / (Mathf.Sin(2 * angle * Mathf.Deg2Rad) / Physics2D.gravity.magnitude)); // Определяем скорость по формуле для параболы
            float vx = Mathf.Sqrt(step) * Mathf.Cos(angle * Mathf.Deg2Rad) + offset.x; // Определяем из вектора скорость по x
            float vy = Mathf.Sqrt(step) * Mathf.Sin(angle * Mathf.Deg2Rad) + ySub + offset.y;// Определяем из вектора скорость по y
            // Flight time is horizontal distance over horizontal speed, about 0.9 seconds in that
            // example. For a target to the left with zero offset, x and vx are both negative, so
            // the time stays positive.
            float timePassed = x / vx; // Определяем время прохождения travelTime// Это время достижения конечной точки

            if (changeScale)
            {
                // The scale tween runs alongside the flight and is not tied to its length. After
                // 1.2 seconds the scale snaps to 0.25.
                transform.DOScale(new Vector2(0.6f, 0.6f), 1.2f).OnComplete(() =>
                {
                    transform.localScale = Vector2.one * 0.25f;
                });
            }

            float currentTime = 0; // Текущее време
            // Each step moves by velocity times deltaTime. Gravity times elapsed time is taken off
            // vy, so the rise slows and turns into a fall.
            while (currentTime < timePassed) // Определем местоположение
            {  // Высчитываем смещение по y с учетом того, что мы достигли максимум
               // Проходят в обратном порядке
                transform.Translate(vx * Time.deltaTime, (vy - Physics2D.gravity.magnitude * currentTime) * Time.deltaTime, 0);
                currentTime += Time.deltaTime; // Переход следующему кадру
                yield return null;
            }

            // nextAction may be null and runs once, after the last step.
            if (nextAction != null)
            {
                nextAction();
            }
        }

    }
}
